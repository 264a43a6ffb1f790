/*
 * Shows a small popup over an empty collage tile offering to pick a library image, take a camera
 * photo or set a tile color. The view is inflated, measured and wired once, then reused. The
 * page's ShowPopup sizes the window from the view's measured width and height, so measuring has to
 * happen before showing.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Phototastic.Common;
using Phototastic.Common.CollageControls.ContainedShapes;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Rectangle = Galdaria.Common.Portable.Geometry.Rectangle;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using InputMethodManager = Android.Views.InputMethods.InputMethodManager;

namespace PhototasticAndroid.Screens.CollageCreation
{
	public class PopupHandler : ILoggable
	{
		private readonly IAndroidCollageCreationPage _activity;
		private readonly int _unspecifiedMeasureSpec;
		private View _addImageToTileView;

		private Phototastic10.Views.CollageCreation.IImageAquiringService ImageAquiringService { get; }
		private CollageController CollageController { get; }
		public bool IsAnyPopupOpen => _activity.IsAnyPopupOpen;

		public PopupHandler(IAndroidCollageCreationPage activity, CollageController collageController, Phototastic10.Views.CollageCreation.IImageAquiringService imageAquiringService)
		{
			_activity = activity;			
			CollageController = collageController;
			ImageAquiringService = imageAquiringService;
			// An unspecified measure spec lets the view take its natural size; the size given with
			// it is only a hint in this mode.
			_unspecifiedMeasureSpec = View.MeasureSpec.MakeMeasureSpec(1, MeasureSpecMode.Unspecified);
		}


		public void ShowAddImageToEmptyTilePopup(PointF where)
		{
			InitAddImageToTileView();
			// With top-left gravity, the point's X and Y are used as offsets from the container's
			// top-left corner.
			_activity.ShowPopup(_addImageToTileView, where, GravityFlags.Top | GravityFlags.Left);
		}

		private void InitAddImageToTileView()
		{
			// Later calls reuse the existing view, so click handlers are attached only once.
			if (_addImageToTileView != null) return;

			_addImageToTileView = AppEnvironment.Current.LayoutInflater.Inflate(
				Resource.Layout.CollageCreationEmptyTileButtons, null, false);

			_addImageToTileView.Measure(_unspecifiedMeasureSpec, _unspecifiedMeasureSpec);

			// At first time View is not correctly measured; here it is again more correctly measured.
			_addImageToTileView.Measure(_unspecifiedMeasureSpec, _unspecifiedMeasureSpec);

			var selectImageForTileButton = _addImageToTileView.FindImageButton(Resource.Id.ChooseImage);
			var takePhotoForTileButton = _addImageToTileView.FindImageButton(Resource.Id.TakePhoto);
			var addTileColorButton = _addImageToTileView.FindImageButton(Resource.Id.AddTileColor);

			selectImageForTileButton.Click += (s, e) => ImageAquiringService.AquirePhotoFromMediaLibraryAsync();
			takePhotoForTileButton.Click += (s, e) => ImageAquiringService.AquirePhotoFromCameraAsync();
			// The color dialog handler is read from the controller at click time.
			addTileColorButton.Click += (s, e) => CollageController.StartDialog(CollageController.SetTileColorDialogHandler);
		}
	}
}
