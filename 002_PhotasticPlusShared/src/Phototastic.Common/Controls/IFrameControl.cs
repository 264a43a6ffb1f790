/*
 * An overlay control that can also refresh its fill adjustment asynchronously.
 */
using Phototastic.Common.CollageControls;
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface IFrameControl : IOverlayControl
    {
        Task UpdateFillAdjustment();
    }
}
