/*
 * Collage-creation control surface: a busy flag, hiding the empty-tile popup, and an asynchronous
 * region check that requests an upgrade.
 */
using System.Threading.Tasks;
using Phototastic.Common.Environment;

namespace Phototastic10.Common
{
    public interface ICollageCreationControlCommon
    {
        bool IsBusy { get; set; }

        void HideAddImageToEmptyTilePopup();

        Task CheckRegionAndRequestUpgradePurchase(PurchaseProductOriginPage sourcePage);
    }
}
