/*
 * Tracks which registered shapes are selected by reading and writing each shape's own IsSelected
 * flag, and keeps each shape's adorner visibility in step with it. Taps go through HandleTap,
 * which clears or switches the selection. Every change passes through SetShapeSelectionState,
 * which raises SelectionChangedEvent with the current first selected shape as sender. Deselect
 * adds cleanup for text, leaving edit mode and deleting empty text that has no background. The
 * shape list comes from the ShapeRegister, and AddShape does nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic10.Common.Views.CollageCreation;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;

namespace Phototastic10.Common.Controls.Manipulation
{
    public class SelectionManager : IShapeRegister
    {
        private readonly ShapeRegister _shapeRegister;
        private readonly AdornerManager _adornerManager;
        private readonly CommonCollageController _collageController;

        public event EventHandler SelectionChangedEvent;

        /// <summary>
        /// Only shapes implementing ISelectableShape take part. Without a register or a shape list
        /// this yields an empty sequence.
        /// </summary>
        private IEnumerable<ISelectableShape> ContainedShapes =>
            _shapeRegister?.Shapes?.OfType<ISelectableShape>() ?? new ISelectableShape[] { };

        /// <summary>
        /// We follow the Phototastic 9 methods, shape will either (1) have a selection state on itself or, (2)
        /// if we're dealing with a tile we simply store whether it has content()
        /// 
        /// .... SO SelectedTile vs SelectedShape, are different
        /// .... SelectedTile is only ever not null when SelectedShape is A TILE
        /// </summary>
        public TileShape SelectedTile => SelectedShape as TileShape;
        /// <summary>
        /// This is the first selected shape in register order, not the most recently selected one;
        /// SelectedShapes gives timestamp order.
        /// </summary>
        public ISelectableShape SelectedShape => ContainedShapes?.FirstOrDefault(shape => shape.IsSelected);

        public IEnumerable<ISelectableShape> SelectedShapes => ContainedShapes.Where(shape => shape.IsSelected)
            .OrderBy(shape => shape.LastSelectionTimestamp);

        public SelectionManager(ShapeRegister shapeRegister, AdornerManager adornerManager, CommonCollageController collageController)
        {
            _shapeRegister = shapeRegister;
            _adornerManager = adornerManager;
            _collageController = collageController;
        }
        public void AddShape(IShape shape)
        {
        }

        public void RemoveShape(IShape shape)
        {
            // A removed shape that was selected is deselected first, so its adorner is hidden and
            // listeners hear of the change.
            if (shape is ISelectableShape selectableShape 
                && selectableShape.IsSelected)
                 Deselect(selectableShape);

        }

        /// <summary>
        /// Tapping the selected shape, or tapping empty space (null) while something is selected,
        /// clears every selection. Any other tap selects the tapped shape and drops the previous
        /// one. A null tap with nothing selected changes nothing.
        /// </summary>
        public void HandleTap(ISelectableShape containedShape)
        {
            //THIS is ugly as shit, but its a fucking tap, what more do you want.... :O
            if (SelectedShape != null && SelectedShape == containedShape)
            {
                DeselectAll();
            }
            else if(SelectedShape != null && containedShape == null)
            {
                DeselectAll();
            }
            else
            {
                SingleSelectToggle(containedShape);
            }
        }

        /// <summary>
        /// Convenience method that by definition makes the correct adorners visible...
        /// </summary>
        /// <param name="containedShape"></param>
        public void SingleSelect(ISelectableShape containedShape)
        {
            // A shape that is already selected returns here, because the toggle below would
            // otherwise deselect it.
            if (containedShape.IsSelected) return;

            SingleSelectToggle(containedShape);
        }

        private void SingleSelectToggle(ISelectableShape containedShape)
        {
            var oldSelection = SelectedShape;

            // Only the first selected shape is deselected here, so when several shapes are
            // selected the others stay selected.
            if (containedShape != oldSelection && oldSelection != null)
            {
                Deselect(oldSelection);
            }

            if (containedShape != null)
            {
                ToggleSelection(containedShape);
            }
        }

        public void Deselect(ISelectableShape shape)
        {
            if (shape != null && shape.IsSelected)
            {
                if (shape is TextShape textShape)
                {
                    if(textShape.IsInEditMode)
                        textShape.IsInEditMode = false;
                    // Empty text with no background brush is deleted. This runs before the shape
                    // is marked unselected, so it still counts as selected when DeleteSelected
                    // runs.
                    if (textShape.Text.IsNullOrWhiteSpace() 
                        && textShape.State.BackgroundBrush?.Brush == null)
                        _collageController.DeleteSelected();
                }
                SetShapeSelectionState(shape, false);

                // Raised after SetShapeSelectionState, with the now first selected shape, or null,
                // as sender.
                SelectionChangedEvent?.Invoke(SelectedShape, null);
            }
        }

        private void ToggleSelection(ISelectableShape shape)
        {
            SetShapeSelectionState(shape, !shape.IsSelected);
        }

        public bool SetShapeSelectionState(ISelectableShape shape, bool state)
        {
            var oldSelection = SelectedShape;
            var adorner = _adornerManager.GetAdorner(shape);

            shape.IsSelected = state;
            adorner?.ShowAdorner(shape.IsSelected);

            // The event is skipped when the changed shape was already the first selected shape,
            // which is the usual case when deselecting; Deselect raises the event itself
            // afterwards.
            if (oldSelection != shape)
            {
                SelectionChangedEvent?.Invoke(SelectedShape, null);
            }

            return shape.IsSelected;
        }

        public void DeselectAll()
        {
            // OrderBy buffers the selected shapes when the loop starts, so deselecting inside the
            // loop does not change what is iterated.
            var selectedShapes = SelectedShapes;
            foreach(var shape in selectedShapes)
                Deselect(shape);
        }

        public SelectionState ShapeSelectionState
        {
            get
            {
                if (SelectedShape == null)
                    return SelectionState.NothingSelected;

                if (SelectedTile != null)
                {
                    return SelectedTile.HasContent
                        ? SelectionState.PhotoSelected
                        : SelectionState.TileSelected;
                }

                if (SelectedShape is TextShape)
                    return SelectionState.TextSelected;
                if (SelectedShape is StickerShape)
                    return SelectionState.StickerSelected;


                // Any other selected shape type breaks into the debugger and logs, then reports
                // nothing selected.
                Dbg.BreakAndLog(message: nameof(ShapeSelectionState));
                return SelectionState.NothingSelected;
            }
        }
    }
}
