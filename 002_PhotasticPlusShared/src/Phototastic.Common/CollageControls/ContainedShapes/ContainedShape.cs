/*
 * Generic base for collage overlays whose geometry, opacity, rotation, z-order and selection live
 * in an OverlayState and are mirrored onto a control of type TControl. Each property setter writes
 * the state first, then asks the control to refresh only the matching aspect, and most setters
 * then raise ShapeChanged so listeners can react. The control is obtained from the factory during
 * construction. Init pushes the whole state to the control in one pass, and ApplyUndoRedoState
 * reuses it after copying values back. Once Dispose runs, the IsDisposed flag silences
 * ShapeChanged and turns Init into a no-op.
 */
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;
using Phototastic.Common.Extensions;

namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public abstract class ContainedShape<TControl> : IShapeWithState<OverlayState>, IContainedShapeWithState, IContainedShape, IHasShadow, ISelectableShape 
        where TControl : IOverlayControl
    {
        public readonly CollageShape Collage;

        private CollageState CollageState => Collage.State;

        
        public event EventHandler ShapeChanged;
        public ICompositeShape ParentShape { get; }
        public bool IsPredefined => State.IsPredefined;
        public float MinScale { get; protected set; } = 0.1f;
        protected bool IsDisposed { get; private set; }
        public OverlayState State { get; protected set; }
        public bool IsLocked { get => State.IsLocked; set => State.IsLocked = value; }
        public bool LockResize { get => State.LockResize; set => State.LockResize = value; }
        public int ZIndex
        {
            get => State.ZIndex;
            set
            {
                State.ZIndex = value;
                RaiseShapeChanged();
            }
        }
        IContainedShapeState IContainedShapeWithState.ShapeState => State;
        public TControl Control { get; }
        public IControlProvider GetControlProvider() => Control;
        public Phototastic.Common.CollageModel.CollageState.IShapeState ShapeState => State;

        public IShadow Shadow => Control.Shadow;
        public IShadowControl ShadowControl => Control.ShadowControl;

        public float CenterX => State.CenterX;
        public float CenterY => State.CenterY;

        /// <summary>
        /// Unlike the geometry setters, changing opacity refreshes the control but raises no
        /// ShapeChanged.
        /// </summary>
        public float Opacity
        {
            get => State.Opacity;
            set
            {
                State.Opacity = value;
                Control.UpdateOpacity();
            }
        }

        public float Rotation
        {
            get => State.Rotation;
            set
            {
                State.Rotation = value;
                Control.UpdateRotation();
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// Overlays carry no border, so the bordered bounds are exactly the raw bounds.
        /// </summary>
        public float BorderedX => X;
        public float BorderedY => Y;
        public float BorderedWidth => Width;
        public float BorderedHeight => Height;

        public float X
        {
            get => State.X;
            set
            {
                State.X = value;
                Control.UpdatePosition();
                RaiseShapeChanged();
            }
        }

        public float Y
        {
            get => State.Y;
            set
            {
                State.Y = value;
                Control.UpdatePosition();
                RaiseShapeChanged();
            }
        }

        public float Width
        {
            get => State.Width;
            set
            {
                State.Width = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }

        public float Height
        {
            get => State.Height;
            set
            {
                State.Height = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }

        public Vector2 Scale
        {
            get => State.Scale;
            set
            {
                State.Scale = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }

        public bool IsSelected
        {
            get => State.IsSelected;
            set
            {
                State.IsSelected = value;
                // The timestamp is rewritten on deselect as well as on select; the getter below
                // hides it while the shape is unselected.
                LastSelectionTimestamp = DateTime.UtcNow.ToUnixTime();
                Control.UpdateIsSelected();
                RaiseShapeChanged();
            }
        }

        public long LastSelectionTimestamp
        {
            // Unselected shapes report -1 whatever SelectedAt holds, so they compare lower than
            // any Unix timestamp stored for a selected shape.
            get => IsSelected ? State.SelectedAt : -1;
            private set => State.SelectedAt = value;
        }

        protected ContainedShape(ICompositeShape parentShape, OverlayState state, CollageShape collage,
            ICollageControlFactory collageControlFactory)
        {
            Collage = collage;
            ParentShape = parentShape;
            State = state;
            // State, Collage and ParentShape are assigned before the factory call, so they are
            // already set when the factory receives this partly built shape; the result is cast to
            // TControl, and a control of an incompatible type throws InvalidCastException.
            Control = (TControl)collageControlFactory.GetShapeControl(this);
        }

        


        /// <summary>
        /// Events are suppressed once disposed, so listeners hear nothing from a shape that is
        /// being torn down.
        /// </summary>
        protected void RaiseShapeChanged()
        {
            if (IsDisposed) return;
            ShapeChanged?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// The synchronous position, size, opacity and rotation updates come first; the fill is
        /// awaited before the shadow is invalidated, so the invalidation happens after the fill has
        /// been applied.
        /// </summary>
        public virtual async Task Init()
        {
            if (IsDisposed) return;
            Control.UpdatePosition();
            Control.UpdateSize();
            Control.UpdateOpacity();
            Control.UpdateRotation();
            await Control.UpdateFill();
            Control.ShadowControl?.Invalidate();
            RaiseShapeChanged();
        }

        public void Center()
        {
            // Each assignment goes through the X and Y setters, so the control updates and
            // ShapeChanged fires twice; for a 1000-wide collage and a 200-wide shape, X becomes
            // (1000 - 200) / 2 = 400.
            X = (Collage.Width - Width) / 2;
            Y = (Collage.Height - Height) / 2;
        }

        public void Fade(float? targetOpacity, TimeSpan fadeTime)
    {
            Control.Fade(targetOpacity, fadeTime);
    }

        public virtual async Task ApplyUndoRedoState(OverlayState copyFromState)
    {
            // The shared contained-shape values are copied by the extension. Scale and centre are
            // then written straight into State, bypassing the setters, and Init refreshes the
            // control and raises ShapeChanged.
            this.ApplyUndoRedoValuesForContainedShapeState(copyFromState);
            State.Scale = copyFromState.Scale;
            State.CenterX = copyFromState.CenterX;
            State.CenterY = copyFromState.CenterY;
            await Init();
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            Dbg.Write($"DISPOSE {GetType().Name}");
            // The flag is set before the controls are disposed, so any ShapeChanged raised during
            // teardown is dropped and a second Dispose returns at the guard above.
            IsDisposed = true;
            Control?.Dispose();
            ShadowControl?.Dispose();
        }
    }
}
