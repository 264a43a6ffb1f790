using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Helpers;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Environment;
using Phototastic10.Common;
using Phototastic10.Common.Controls.Manipulation;
using Phototastic10.Views.CollageCreation;
using PhototasticAndroid.Controls.CollageControls.Background;
using PhototasticAndroid.Controls.CollageControls.Manipulation;
using PhototasticAndroid.Controls.Shapes;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Dialogs;
using PhototasticAndroid.Screens.CollageCreation.Menu;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Screens.CollageCreation
{
	/// <summary>
	/// The editor's controller on Android: wires the collage's shapes to the gestures, adorners and selection,
	/// answers taps (select, edit text, the empty-tile popup), the back key and the photos that come back from
	/// the gallery, camera or crop screen, zooms the collage to what is being worked on, and runs the dialogs
	/// (e.g. the tile colour) that show in the editor's popup.
	/// </summary>
	public class CollageController : CommonCollageController, IDisposable
	{
		private const string ImagePathListKey = "imagePathList";
		private const int OverlayZIndexStep = 4;

		private readonly IAndroidCollageCreationPage _collageCreationPage;
		private readonly ZoomLayout _collageContainer;
		private readonly IsDisposedHelper _isDisposedHelper = new IsDisposedHelper();
		private CollageManipulationController _manipulationController;
		private IDialogHandler _dialogHandler;

		public CollageController(CommonAppEnvironment environment, IAndroidCollageCreationPage collageCreationPage, CollageShape collageShape,
			IImageAquiringService imageAquiringService, ZoomLayout collageContainer, bool isDesignCollage)
			: base(collageCreationPage, environment.Translations, new ImageSizeProvider(), imageAquiringService)
		{
			_collageCreationPage = collageCreationPage;
			_collageContainer = collageContainer;
			CollageShape = collageShape;
			IsDesignCollage = isDesignCollage;
		}

		#region Properties
		public bool IsDesignCollage { get; }

		public MenuController Menu { get; private set; }

		public SetTileColorDialogHandler SetTileColorDialogHandler { get; private set; }

		public override bool IsBusy
		{
			get => _collageCreationPage.IsBusy;
			set => _collageCreationPage.IsBusy = value;
		}
		#endregion

		#region Init
		/// <summary>
		/// Second part of the construction, once the menus exist: adorners, selection and gestures.
		/// </summary>
		public void FinishInit(SetTileColorDialogHandler setTileColorDialogHandler, MenuController menu)
		{
			SetTileColorDialogHandler = setTileColorDialogHandler;
			Menu = menu;

			AdornerManager = new AdornerManager(new AdornerFactory(this));
			SelectionManager = new SelectionManager(ShapeRegister, AdornerManager, this);
			_manipulationController = new CollageManipulationController(this, _collageContainer);
			ManipulationController = _manipulationController;

			HookupEvents();
		}

		/// <summary>
		/// Shows the collage: its size, background and frame, and a shape for each of its tiles and overlays.
		/// </summary>
		public async Task Init(CollageState state)
		{
			CollageShape.SetState(state);
			await CollageShape.Init();
			IsInit = true;
		}
		#endregion

		#region Menu and zoom
		protected override void ShowMenuBasedOnSelection()
		{
			Menu?.ShowMenuBasedOnSelection(default(PointF));
		}

		protected override void RefreshMenuForNewSelection()
		{
			Menu?.ShowMenuBasedOnSelection(default(PointF));
		}

		public void CloseAnyOpenMenuAndDeselect()
		{
			if (SelectedShape != null)
				DeselectAll();
			else
				Menu?.CloseAnyOpenMenu();
		}

		/// <summary>
		/// Fits the collage into the space the menus leave; while an adjustment control is open for the selected
		/// tile (filter, shape, frame...), zooms to that tile. Runs after the next layout, when the menus have
		/// their new size.
		/// </summary>
		public override void HandleCollageZoom(int animationTimeInMillis = 400)
		{
			_collageContainer.Post(() =>
			{
				if (!IsInit || _isDisposedHelper.IsDisposed || !(CollageShape?.CollageControl is CollageControl collageControl))
					return;

				var zoomToShape = Menu?.IsAdjustmentControlShowing == true ? SelectedTile : null;
				collageControl.ZoomToShape(zoomToShape, _collageCreationPage.BottomSpace, animationTimeInMillis);
			});
		}
		#endregion

		#region Taps
		public IShape GetShapeForControl(View view)
		{
			return view == null ? null : Shapes?.FirstOrDefault(shape => shape.GetView() == view);
		}

		public void HandleTap(View sender, TapEventArgs e)
		{
			if (IgnoreNextTap)
			{
				IgnoreNextTap = false;
				return;
			}

			// a dialog or popup takes the tap to close
			if (_dialogHandler != null)
			{
				_dialogHandler.HandleTap();
				return;
			}

			if (_collageCreationPage.HidePopup())
				return;

			if (sender is ITapable tapable && tapable.Tap(sender, e))
				return;

			SelectionManager.HandleTap(GetShapeForControl(sender) as ISelectableShape);

			if (SelectionState == SelectionState.EmptyTileSelected)
				Menu?.ShowMenuBasedOnSelection(GetLocationInWindow(e.TapCoordinateInParentContainer));
		}

		/// <summary>
		/// A double tap edits a text, and fits a tile's photo into the tile again.
		/// </summary>
		public async void HandleDoubleTap(View sender, TapEventArgs e)
		{
			try
			{
				switch (GetShapeForControl(sender))
				{
					case TextShape text:
						SelectionManager.SingleSelect(text);
						await AddOrEditText();
						break;
					case TileShape tile when tile.HasImage && !tile.IsLocked:
						tile.FitAndCenterImage();
						AddUndoRedoCheckpoint();
						break;
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(HandleDoubleTap));
			}
		}

		/// <summary>
		/// The point of the collage in window coordinates, where popups are placed.
		/// </summary>
		private PointF GetLocationInWindow(PointF pointInCollage)
		{
			var point = new[] { pointInCollage.X, pointInCollage.Y };
			CollageShape.GetView()?.Matrix.MapPoints(point);

			var location = new int[2];
			_collageContainer.GetLocationInWindow(location);
			return new PointF(point[0] + location[0], point[1] + location[1]);
		}
		#endregion

		#region Text
		/// <summary>
		/// Asks for the text of the selected text shape, or for a new text that is then put in the middle of the
		/// collage. An edited text left empty is deleted.
		/// </summary>
		public override async Task AddOrEditText()
		{
			var text = SelectedText;
			var context = _collageCreationPage as Activity ?? PhototasticAndroid.Environment.AppEnvironment.Activity;
			var result = await MessageBoxHelper.ShowInputDialog(context, context.Resources.GetString(Resource.String.Edit), true,
				Galdaria.Common.Portable.Resources.AppResources.Ok, text == null || text.State.IsDefaultText ? string.Empty : text.Text);

			if (result == null || result.IsCancel)
				return;

			if (text != null)
			{
				if (string.IsNullOrWhiteSpace(result.InputText))
				{
					DeleteSelected();
					return;
				}

				text.Text = result.InputText;
				AddUndoRedoCheckpoint();
				return;
			}

			if (string.IsNullOrWhiteSpace(result.InputText))
				return;

			var state = TextState.GetDefault();
			state.Text = result.InputText;
			state.CenterX = CollageShape.TotalWidth / 2;
			state.CenterY = CollageShape.TotalHeight / 2;
			state.ZIndex = ShapeRegister.ContainedShapes.Select(s => s.ZIndex).DefaultIfEmpty(0).Max() + OverlayZIndexStep;

			if (await CollageShape.AddShape(state) is TextShape newText)
				SelectionManager.SingleSelect(newText);

			AddUndoRedoCheckpoint();
		}
		#endregion

		#region Photos
		/// <summary>
		/// Puts the photos that came back from the image picker, camera or crop screen into the selected
		/// (or waiting) tile, then into the empty tiles, the rest as free photos.
		/// </summary>
		public async Task HandlePhotoResult(Activity activity, int requestCode, Result resultCode, Intent data)
		{
			if (resultCode != Result.Ok)
				return;

			try
			{
				var paths = data?.GetStringArrayListExtra(ImagePathListKey);
				var files = paths != null
					? await ImageAquiringResultHandler.GetFilesForPaths(paths.ToList())
					: await ImageAquiringResultHandler.OnActivityResult(activity, requestCode, resultCode, data);

				if (!files.Any())
					return;

				using (GetIsBusySetter())
				{
					if (requestCode == PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base.ServerAssetContainerControlBase.BackgroundImageRequestCode)
					{
						// the photo picked in the background menu's gallery becomes the collage background
						var background = await CollageState.CopyLocally(files.First());
						await CollageShape.SetCollageBackgroundBrush(await Galdaria.Common.Portable.Brushes.Image.StorageFileProviderBrushExtensions.GetBrushProvider(background), AssetOrigin.UserSetFromFile);
						AddUndoRedoCheckpoint();
						return;
					}

					var imageStore = ImageAquiringService.ImageStore;
					foreach (var file in files)
					{
						imageStore.Add(file);
					}

					await AddAquiredImagesToCollage(imageStore);
					AddUndoRedoCheckpoint();
				}

				// a selected tile that got a photo now shows the photo's menu
				ShowMenuBasedOnSelection();
			}
			catch (Exception ex)
			{
				await CommonAppEnvironment.Current.UserMessageService.ShowAndLogException(ex);
			}
		}

		/// <summary>
		/// Gives the collage the aspect ratio (width / height), keeping its longer side.
		/// </summary>
		public async void SetCollageAspect(float aspect)
		{
			if (aspect <= 0 || CollageState == null)
				return;

			try
			{
				using (GetIsBusySetter())
				{
					var size = Math.Max(CollageState.TotalWidth, CollageState.TotalHeight);
					var width = aspect >= 1 ? size : size * aspect;
					var height = aspect >= 1 ? size / aspect : size;

					await CollageShape.Resize(width, height, false, 400, true);
					AddUndoRedoCheckpoint();
				}
				HandleCollageZoom(400);
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(SetCollageAspect));
			}
		}
		#endregion

		#region Dialogs and back key
		/// <summary>
		/// Runs the dialog: until it finishes it gets the taps and the back key.
		/// </summary>
		public void StartDialog(IDialogHandler dialogHandler)
		{
			_dialogHandler = dialogHandler;
			dialogHandler?.StartDialog();
		}

		public void FinishDialog()
		{
			_dialogHandler = null;
		}

		/// <summary>
		/// Shows a dialog's view as the editor's popup, across the collage above the menus.
		/// </summary>
		public void ShowDialogPopup(View dialogView)
		{
			dialogView.Measure(View.MeasureSpec.MakeMeasureSpec(_collageContainer.Width, MeasureSpecMode.Exactly),
				View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));

			_collageCreationPage.HidePopup();
			_collageCreationPage.ShowPopup(dialogView, new PointF(0, _collageCreationPage.BottomSpace), GravityFlags.Bottom | GravityFlags.Left);
		}

		public void HideDialogPopup()
		{
			_collageCreationPage.HidePopup();
		}

		/// <summary>
		/// The back key closes what is open (dialog, popup, menu, selection) one at a time; then, with unsaved
		/// changes, asks before the editor is left. False: nothing to handle, the editor may close.
		/// </summary>
		public async Task<bool> GoBack()
		{
			if (_dialogHandler != null)
				return _dialogHandler.HandleBackKey();

			if (_collageCreationPage.HidePopup())
				return true;

			if (Menu?.GoBack() == true)
				return true;

			if (CollageState == null || await CollageState.IsSaved())
				return false;

			await ConfirmAndNavigateBack();
			return true;
		}
		#endregion

		#region Busy
		/// <summary>
		/// Shows the progress until the returned object is disposed.
		/// </summary>
		public IDisposable GetIsBusySetter()
		{
			return new IsBusySetter(this);
		}

		private class IsBusySetter : IDisposable
		{
			private readonly CollageController _controller;

			public IsBusySetter(CollageController controller)
			{
				_controller = controller;
				_controller.IsBusy = true;
			}

			public void Dispose()
			{
				_controller.IsBusy = false;
			}
		}
		#endregion

		public void Dispose()
		{
			if (_isDisposedHelper.CheckIsDisposedAndSet())
				return;

			UnhookEvents();
			_dialogHandler = null;
			Menu?.Dispose();
			_manipulationController?.Dispose();
			AdornerManager?.Dispose();
			CollageShape?.Dispose();
		}
	}
}
