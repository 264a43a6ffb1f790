/*
 * Delete variant of the adorner button. It shows the garbage icon and, when tapped, asks the
 * collage controller to delete the current selection.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;

namespace PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements
{
    public class AdornerDeleteButton : AdornerButtonView, ITapable
    {
        private readonly CollageController _collageController;

        public AdornerDeleteButton(ICompositeShape parent, IContainedShapeWithState adornedShape,
            AdornerButtonAligner aligner, CollageController collageController)
            : base(parent, adornedShape, aligner)
        {
            _collageController = collageController;
            var context = Application.Context;
            SetImageResource(context.GetDrawableByName("overlay_garbage"));
        }

        public bool Tap(object sender, TapEventArgs e)
        {
            // This deletes whatever the controller has selected rather than the adorned shape
            // passed in, and always returns true.
            _collageController.DeleteSelected();
            return true;
        }
    }
}
