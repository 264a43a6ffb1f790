/*
 * Frame overlay that follows its parent: it subscribes to the parent's ShapeChanged in the
 * constructor, re-sizes and re-positions its control on each parent change, and unsubscribes in
 * Dispose. Undo/redo restores the frame brush on top of the base overlay values and hands it to
 * the effects control.
 */
using System;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;

namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public class FrameShape : ContainedShape<IFrameControl>, IShapeWithState<FrameOverlayState>, IHasEffectsControl
    {
        private readonly ICompositeShape _parent;

        
        public new FrameOverlayState State => (FrameOverlayState)base.State;

        public IWin2DEffectsControl EffectsControl => Control.EffectsControl;

        public FrameShape(ICompositeShape parent, FrameOverlayState state, CollageShape collage, ICollageControlFactory collageControlFactory)
            : base(parent, state, collage, collageControlFactory)
        {
            _parent = parent;
            // The parent's event keeps a reference to this frame until Dispose removes the
            // handler.
            parent.ShapeChanged += Parent_ShapeChanged;
        }

        private void Parent_ShapeChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            Control.UpdateSize();
            Control.UpdatePosition();
        }

        public async Task UpdateFill()
        {
            await Control.UpdateFill();
        }

        public async Task UpdateFrameAdjustment()
        {
            await Control.UpdateFillAdjustment();
        }

        /// <summary>
        /// Declared with new, so only callers holding a FrameShape reach it; base.Init already
        /// raises ShapeChanged, and this raises it a second time.
        /// </summary>
        public new async Task Init()
        {
            await base.Init();
            RaiseShapeChanged();
        }

        public virtual async Task ApplyUndoRedoState(FrameOverlayState state)
        {
            await base.ApplyUndoRedoState(state);
            State.FrameBrush = state.FrameBrush;
            // The brush is pushed to the effects control after base.ApplyUndoRedoState has re-run
            // Init.
            EffectsControl.SetBrushModel(State.FrameBrush);

            RaiseShapeChanged();
        }
        
        public override void Dispose()
        {
            if (IsDisposed) return;
            base.Dispose();
            // base.Dispose has just set IsDisposed, so the guard above keeps this unsubscribe from
            // running twice.
            _parent.ShapeChanged -= Parent_ShapeChanged;
        }
    }
}
