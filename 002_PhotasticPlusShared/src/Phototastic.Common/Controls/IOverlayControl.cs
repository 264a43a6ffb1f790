using Phototastic.Common.CollageControls;

namespace Phototastic.Common.Controls
{
    /// <summary>
    /// The control of an overlay shape (sticker, text, frame): the shape tells it to follow its state.
    /// </summary>
    public interface IOverlayControl : IControl, IPositionedControl, ISizedControl, IRotateableControl, ITranslucentControl,
        ISelectableControl, IFilledControl, IHasShadow, IHasEffectsControl
    {
    }
}
