/*
 * Sticker overlay whose undo/redo also restores the effect brush and hands it to the effects
 * control. Init and ApplyUndoRedoState each raise ShapeChanged once more after the base work.
 */
using System;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;

namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public class StickerShape : ContainedShape<IStickerControl>, IShapeWithState<StickerState>, IHasEffectsControl
    {
        private bool _isDisposed;

        public new StickerState State => (StickerState)base.State;

        public IWin2DEffectsControl EffectsControl => Control.EffectsControl;

        public bool IsSvg => State.IsSvg;

        public StickerShape(ICompositeShape parent, OverlayState state, CollageShape collage, ICollageControlFactory collageControlFactory) 
            : base(parent, state, collage, collageControlFactory)
{
        }

        public new async Task Init(){
            await base.Init();
            RaiseShapeChanged();
        }

        public async Task ApplyUndoRedoState(StickerState state)
{
            await base.ApplyUndoRedoState(state);
            State.EffectBrush = state.EffectBrush;
            EffectsControl.SetBrushModel(State.EffectBrush);

            RaiseShapeChanged();
        }

        public override void Dispose()
        {
            // This flag is separate from the base IsDisposed, so the effects control is disposed
            // at most once even if Dispose is called again.
            if (_isDisposed) return;
            _isDisposed = true;
            base.Dispose();
            EffectsControl?.Dispose();
        }
    }
}
