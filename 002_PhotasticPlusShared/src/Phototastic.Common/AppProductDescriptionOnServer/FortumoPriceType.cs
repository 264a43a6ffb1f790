/*
 * Two price tiers with fixed underlying values 0 and 1.
 */
namespace Phototastic.Common.AppProductDescriptionOnServer
{
    public enum FortumoPriceType
    {
        _0_99 = 0,

        _1_99 = 1
    }
}
