/*
 * Binds three sliders to the current collage's outer border, tile border and tile corner
 * roundness, each slider position 0 to 100 standing for a ratio of 0 to 1. GetView must run before
 * Opened, because UpdateView uses the slider fields that GetView looks up. Opened then attaches
 * the change handlers and loads the current values into the sliders.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Screens.CollageCreation;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.CollageControls;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class BorderSettingsControl : AdjustmentControlBase
    {
        #region ### Privates ###

        private readonly CollageController _controller;
        private View _view;
        private TextWithProgressCustomView _collageAdjustmentLayout;
        private TextWithProgressCustomView _photoAdjustmentLayout;
        private TextWithProgressCustomView _roundnessAdjustmentLayout;
        /// <summary>
        /// Read through the controller on every use, so changes always go to whatever shape the
        /// controller holds at that moment.
        /// </summary>
        private CollageShape Collage => _controller.CollageShape;

        #endregion

        #region ### Overriden methods ###
        public override View GetView()
        {
            // The layout is inflated only on the first call and reused after that, but the three
            // slider lookups below run on every call.
            _view = _view ?? LayoutInflater.Inflate(Resource.Layout.BorderSettingsControlLayout, null, false);

            _collageAdjustmentLayout = _view.FindViewById<TextWithProgressCustomView>(Resource.Id.adjustmentSeekalp);
            _photoAdjustmentLayout = _view.FindViewById<TextWithProgressCustomView>(Resource.Id.photoAdjustmentLayout);
            _roundnessAdjustmentLayout = _view.FindViewById<TextWithProgressCustomView>(Resource.Id.roundnessAdjustmentSeekalp);

            return _view;
        }

        private void OnProgressChangedCollage(int progress)
        {
            // Slider position 25 becomes a ratio of 0.25.
            Collage.CollageBorderRatio = progress / 100f;
        }

        private void OnProgressChangedPhoto(int progress)
        {
            Collage.TileBorderRatio = progress / 100f;
        }

        private void OnProgressChangedRoundness(int progress)
        {
            Collage.TileCornerRoundnessFactor = progress / 100f;
        }

        #endregion

        #region ### Construction ###

        public BorderSettingsControl(CollageController controller) :
            base(controller)
        {
            _controller = controller;
        }

        public override void Opened()
        {
            base.Opened();
            UpdateView();
        }

        private void UpdateView()
        {
            _collageAdjustmentLayout.OnProgressChanged = OnProgressChangedCollage;
            // The reverse of the handlers: a ratio of 0.257 times 100 gives 25.7, and the cast
            // cuts it to 25.
            _collageAdjustmentLayout.Progress = (int)(Collage.CollageBorderRatio * 100);

            _photoAdjustmentLayout.OnProgressChanged = OnProgressChangedPhoto;
            _photoAdjustmentLayout.Progress = (int)(Collage.TileBorderRatio * 100);

            _roundnessAdjustmentLayout.OnProgressChanged = OnProgressChangedRoundness;
            _roundnessAdjustmentLayout.Progress = (int)(Collage.TileCornerRoundnessFactor * 100);
        }

        #endregion


    }
}
