/*
 * Base for adorners that attach helper elements for one shape to a parent collage shape. Showing
 * adds the current elements to the parent and subscribes to the shape's ShapeChanged event, which
 * makes every element handle the change; hiding unsubscribes and removes them. Dispose runs only
 * once.
 */
using System.Linq;
using Galdaria.Common.Portable.Extensions;
using System;
using System.Collections.Generic;

namespace Phototastic.Common.CollageControls.Adorners
{
    public abstract class AdornerBase<T> : IAdorner<T>, IAdorner, IDisposable
        where T : IShape
    {
        protected bool IsDisposed { get; private set; }
        public bool IsVisible { get; set; }

        public T AdornedShape { get; }
        IShape IAdorner.AdornedShape => AdornedShape;

        public CollageShape Parent { get; }
        public List<IAdornerElement> AllElements { get; } = new List<IAdornerElement>();

        protected AdornerBase(T adornedShape, CollageShape parent)
        {
            Parent = parent;
            AdornedShape = adornedShape;
        }

        /// <summary>
        /// Defaults to all elements; an override can return a subset, and ShowAdorner then removes
        /// the rest from the parent.
        /// </summary>
        protected virtual IEnumerable<IAdornerElement> CurrentElements => AllElements;

        public void ShowAdorner(bool showState)
        {
            // A call with the current state returns early, so elements are not added twice.
            if (showState == IsVisible)
                return;

            IsVisible = showState;

            var currentElements = CurrentElements.ToList();

            if (currentElements == null)
                return;

            if (IsVisible)
            {
                foreach (var item in currentElements)
                    Parent.AddChild(item);

                // Removing before adding leaves exactly one subscription, even if one already
                // existed.
                AdornedShape.ShapeChanged -= AdornedShape_ShapeChanged;
                AdornedShape.ShapeChanged += AdornedShape_ShapeChanged;

                // Updates the elements for the shape's current geometry before any change event
                // arrives.
                NotifyElementsOfChange();
            }
            else
            {
                AdornedShape.ShapeChanged -= AdornedShape_ShapeChanged;

                foreach (var item in currentElements)
                    Parent.RemoveChild(item);
            }

            AllElements.Except(currentElements).ForEach(a => Parent.RemoveChild(a));
        }

        void AdornedShape_ShapeChanged(object sender, EventArgs e)
        {
            NotifyElementsOfChange();
        }

        private void NotifyElementsOfChange()
        {
            foreach (var item in AllElements)
                item.HandleShapeChanged();
        }

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            // Set first, so any later call skips the cleanup.
            IsDisposed = true;

            AdornedShape.ShapeChanged -= AdornedShape_ShapeChanged;
            AllElements.ForEach(a => a.Dispose());
        }
    }
}
