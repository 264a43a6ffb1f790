using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;

namespace Phototastic.Common.CollageControls
{
    /// <summary>
    /// The shapes of one collage. It keeps the tile and overlay lists of the collage state in step with them
    /// (a shape that is added has its state in the collage state, a removed one loses it), and tells the
    /// listeners (manipulation, adorners, selection) of every shape that comes or goes.
    /// </summary>
    public class ShapeRegister : IShapeRegister, IDisposable
    {
        private readonly List<IShape> _shapes = new List<IShape>();
        private CollageState _collageState;

        public event EventHandler<ShapeRegisterEventArgs> ShapeAdded;
        public event EventHandler<ShapeRegisterEventArgs> ShapeRemoved;
        public event EventHandler<ShapeRegisterEventArgs> RequestManipulationContainerReloadEvent;

        public IReadOnlyList<IShape> Shapes => _shapes;

        public List<IContainedShapeWithState> ContainedShapes => _shapes.OfType<IContainedShapeWithState>().ToList();

        public IReadOnlyList<TileShape> TileShapes => _shapes.OfType<TileShape>().ToList();

        public IReadOnlyList<TileShape> PredefinedTileShapes => TileShapes.Where(t => t.IsPredefined).ToList();

        public IReadOnlyList<TileShape> FreeTileShapes => TileShapes.Where(t => !t.IsPredefined).ToList();

        /// <summary>Stickers, texts and the collage frame.</summary>
        public IReadOnlyList<IContainedShapeWithState> OverlayShapes => ContainedShapes.Where(s => !(s is TileShape)).ToList();

        public IEnumerable<TextShape> TextShapes => _shapes.OfType<TextShape>();

        public FrameShape CollageFrameShape => _shapes.OfType<FrameShape>().FirstOrDefault();

        public int HighestTileZIndex => TileShapes.Any() ? TileShapes.Max(t => t.ZIndex) : 0;

        public void Init(CollageState collageState)
        {
            _collageState = collageState;
        }

        public void AddShape(IShape shape)
        {
            if (shape == null || _shapes.Contains(shape)) return;

            _shapes.Add(shape);
            if (shape is IContainedShapeWithState containedShape) AddState(containedShape.ShapeState);

            ShapeAdded?.Invoke(this, new ShapeRegisterEventArgs(shape));
        }

        public void RemoveShape(IShape shape)
        {
            if (shape == null || !_shapes.Remove(shape)) return;

            if (shape is IContainedShapeWithState containedShape) RemoveState(containedShape.ShapeState);

            ShapeRemoved?.Invoke(this, new ShapeRegisterEventArgs(shape));
        }

        public IContainedShapeWithState GetShapeByState(IShapeState state)
        {
            if (state == null) return null;

            return ContainedShapes.FirstOrDefault(s => ReferenceEquals(s.ShapeState, state))
                   ?? ContainedShapes.FirstOrDefault(s => s.ShapeState.Id == state.Id);
        }

        /// <summary>
        /// Moves the shape one place up (direction 1) or down (-1) in the drawing order of all contained shapes;
        /// the z indices in use stay the same, they are only handed out in the new order.
        /// </summary>
        public void MoveSelectedShapeInLayers(IContainedShapeWithState shape, int direction)
        {
            var ordered = ContainedShapes.OrderBy(s => s.ZIndex).ToList();
            var index = ordered.IndexOf(shape);
            var newIndex = index + Math.Sign(direction);
            if (index < 0 || newIndex < 0 || newIndex >= ordered.Count) return;

            var zIndices = ordered.Select(s => s.ZIndex).ToList();
            ordered.RemoveAt(index);
            ordered.Insert(newIndex, shape);

            for (var i = 0; i < ordered.Count; i++)
            {
                var zIndex = i > 0 ? Math.Max(zIndices[i], ordered[i - 1].ZIndex + 1) : zIndices[i];
                if (ordered[i].ZIndex != zIndex) ordered[i].ZIndex = zIndex;
            }
        }

        /// <summary>
        /// The tile got a new shape or frame: whoever manipulates it has to take it anew.
        /// </summary>
        public void RequestManipulationContainerReload(TileShape tile)
        {
            RequestManipulationContainerReloadEvent?.Invoke(this, new ShapeRegisterEventArgs(tile));
        }

        public void Dispose()
        {
            ShapeAdded = null;
            ShapeRemoved = null;
            RequestManipulationContainerReloadEvent = null;
            _shapes.Clear();
            _collageState = null;
        }

        private void AddState(IContainedShapeState state)
        {
            if (_collageState == null) return;

            if (state is TileState tileState && !_collageState.TileStates.Contains(tileState))
                _collageState.TileStates.Add(tileState);

            if (state is OverlayState overlayState && !_collageState.OverlayStates.Contains(overlayState))
                _collageState.OverlayStates.Add(overlayState);
        }

        private void RemoveState(IContainedShapeState state)
        {
            if (_collageState == null) return;

            if (state is TileState tileState) _collageState.TileStates.Remove(tileState);
            if (state is OverlayState overlayState) _collageState.OverlayStates.Remove(overlayState);
        }
    }
}
