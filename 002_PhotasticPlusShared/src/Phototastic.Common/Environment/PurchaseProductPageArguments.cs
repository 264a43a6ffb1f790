/*
 * Passed as the navigation argument to the purchase page, recording which page opened it.
 */
namespace Phototastic.Common.Environment
{
    public class PurchaseProductPageArguments
    {
        public PurchaseProductOriginPage Origin { get; }

        public PurchaseProductPageArguments(PurchaseProductOriginPage origin)
        {
            Origin = origin;
        }
    }
}
