/*
 * Contract for the collage canvas control: hosts contained shapes, toggles adorner visibility, and
 * refreshes fill, stroke, size and shape ordering.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface ICollageControl : IControl, IControlProvider, ISizedControl, IStrokedControl, IFilledControl, IHasEffectsControl
    {
        void AddChild(IContainedShape child);
        void RemoveChild(IContainedShape child);

        /// <summary>
        /// The new modifier hides any same-signature member inherited from the base interfaces.
        /// </summary>
        new void UpdateShapeOrderings();

        new Task UpdateFillTransform();
        new Task UpdateFillAdjustment();

        void SetAdornerVisibility(bool visible);
    }
}
