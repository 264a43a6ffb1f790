using System;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Screens.CollageCreation;
using Application = Android.App.Application;
using LayoutInflater = Android.Views.LayoutInflater;
using View = Android.Views.View;

namespace Phototastic.Common.Android.Collage.MenuControls
{
    /// <summary>
    /// A panel that the bottom menu shows above itself to adjust the collage or the selected shape (frames,
    /// colours, filters, text options...). The menu asks it for its view, tells it when it is shown and when it
    /// is replaced, and animates by <see cref="MenuIndex"/>; a panel with the <see cref="Tag"/> of the one that
    /// is showing is not shown again.
    /// </summary>
    public abstract class AdjustmentControlBase : IDisposable
    {
        protected AdjustmentControlBase(CollageController collageController)
        {
            CollageController = collageController;
            // The Tag defaults to the concrete type name, so two instances of one control class
            // count as the same panel unless Tag is changed.
            Tag = GetType().Name;
        }

        public CollageController CollageController { get; }

        /// <summary>
        /// The position of the control's button in its menu: a control further right slides in from the right.
        /// </summary>
        public int MenuIndex { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// A new inflater is made from the application context on every access, not from an
        /// activity.
        /// </summary>
        protected LayoutInflater LayoutInflater => LayoutInflater.From(Application.Context);

        /// <summary>
        /// The app's assets: colours, gradients, backgrounds, frames, stickers, labels, tile masks.
        /// </summary>
        protected ServerAssets Assets => CommonAppEnvironment.Current.Assets;

        protected AppState AppState => CommonAppEnvironment.Current.AppState;

        public abstract View GetView();

        /// <summary>
        /// The control's view is shown.
        /// </summary>
        public virtual void Opened()
        {
        }

        /// <summary>
        /// Another control or menu took the control's place; results that were only previewed are applied here.
        /// </summary>
        public virtual void Closed()
        {
        }

        /// <summary>
        /// Does nothing by default. Subclasses that hold views or subscriptions override it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
