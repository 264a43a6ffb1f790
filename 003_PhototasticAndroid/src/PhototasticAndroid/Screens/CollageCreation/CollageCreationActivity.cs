using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.IO;
using Java.Lang;
using PCLStorage;
using Phototastic.Common;
using Phototastic.Common.Android.Helpers;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using Phototastic10.Common;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Dialogs;
using PhototasticAndroid.Screens.CollageCreation.Menu;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls;
using PhototasticAndroid.Screens.CollageCreation.Menu.Bottom;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.Profiling;
using IFile = PCLStorage.IFile;
using LayoutInflater = Android.Views.LayoutInflater;
using Exception = System.Exception;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Screens.CollageCreation
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
	public class CollageCreationActivity : PhototasticActivityWithToolbar, IAndroidCollageCreationPage, ICollageCreationControlCommon, ILoggable
	{
		#region Fields
		private readonly Stopwatch _stopwatch = new Stopwatch();

		public static CollageCreationActivity This;
		private PopupWindow _popup;
		private bool _isDisposed;
		private bool _isInit;
		private bool _isBusy;
		private bool _isLayerLayoutVisible;
		private LoadingProgressDialogAnimation _progress;
		private View _viewContainer;
		private MenuController _menu;
		public CollageController CollageController;
		private ViewGroup _undoButtonContainer;
		private ImageButton _undoButton;
		private ViewGroup _redoButtonContainer;
		private ImageButton _redoButton;
		private Button _collageCreationDoneButton;
		private LinearLayout _topMenuOptionsLayout;
		private ImageButton _deleteButton;
		private Button _layerUpButton;
		private Button _layerDownButton;
		private ImageButton _layerButton;
		private FrameLayout _layerButtonLayout;
		private ImageButton _duplicateButton;
		private readonly CollageCreationLifeCycleHandler _lifeCycleHandler = new CollageCreationLifeCycleHandler();
		#endregion

		#region Properties
		private string PhotoSavedMessage => GetLocalizedString(Resource.String.PhotoSaveSuccess);		
		private static IImageStore ImageStore => Environment.ImageStore;
		private static IUserMessages UserMessageService => CommonAppEnvironment.Current.UserMessageService;
		public ImageAquiringService ImageAquiringService { get; private set; }
		public CollageShape CollageShape { get; private set; }
		public ZoomLayout CollageContainer { get; private set; }
		public FrameLayout BottomMenuContainer { get; private set; }
		public FrameLayout AdjustmentControlsContainer { get; private set; }

		public bool IsAnyPopupOpen => _popup?.IsShowing ?? false;
		private bool IsAnyShapeSelected => (CollageController as CommonCollageController)?.SelectedShape != null;

		public float BottomSpace
		{
			get
			{
				float bottomSpace = BottomMenuContainer.MeasuredHeight;
				if (CollageController.Menu.IsAdjustmentControlShowing)
					bottomSpace += AdjustmentControlsContainer.MeasuredHeight;
				return bottomSpace;
			}
		}

		public bool IsBusy
		{
			get
			{
				return _isBusy;
			}
			set
			{
				_isBusy = value;
				_progress.ShowProgress(_isBusy);
			}
		}

		public PopupHandler PopupHandler { get; private set; }
		#endregion

		#region Life Cycle methods
		protected override void OnSaveInstanceState(Bundle outState)
		{
			_lifeCycleHandler?.OnSaveInstanceState(outState);
			base.OnSaveInstanceState(outState);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_lifeCycleHandler?.OnDestroy();
			try
			{
				CollageController?.Dispose();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(OnDestroy));
			}
		}

		protected override void OnPause()
		{
			base.OnPause();
			_lifeCycleHandler?.OnPause();
			SoftKeyboardHelper.HideSoftKeyboardForced(MessageBoxHelper.InputEditText);
		}

		protected override void OnRestart()
		{
			base.OnRestart();
			_lifeCycleHandler?.OnRestart();
		}

		protected override void OnResume()
		{
			base.OnResume();
			_lifeCycleHandler?.OnResume();
			HandleKeyboardIfMessageBoxWasShowing();
		}

		private void HandleKeyboardIfMessageBoxWasShowing()
		{
			if (!string.IsNullOrEmpty((CollageController as CommonCollageController)?.SelectedText?.Text))
			{
				new Handler().Post(() =>
				{
					SoftKeyboardHelper.ShowHideKeyBoardForced(Android.App.Application.Context);
				});
			}
		}

		public override async void OnBackPressed()
		{
			try
			{
				if (IsBusy)
				{
					IsBusy = false;
					return;					
				}

				var handled = await CollageController.GoBack();
				if (!handled)
				{
					_lifeCycleHandler.OnBackKeyPressed();
					base.OnBackPressed();
				}					
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(OnBackPressed));
			}
		}
		
		public static void DEBUG_ShowBitmap(Bitmap bmp)
		{
			var bitmapDialog = new Dialog(This);
			bitmapDialog.SetContentView(LayoutInflater.From(Application.Context).Inflate(Resource.Layout.DEBUG_ShowBitmap_Layout, null));
			bitmapDialog.SetTitle("Bitmap");

			View image = bitmapDialog.FindViewById(Resource.Id.debug_imageView_Bitmap);
			image.SetBackgroundDrawable(new BitmapDrawable(Application.Context.Resources, bmp));

			bitmapDialog.FindViewById(Resource.Id.debug_button_Close_Dialog).Click += delegate { bitmapDialog.Dismiss(); };

			bitmapDialog.Show();
		}

		protected override async void OnCreate(Bundle bundle)
		{
			SetContentView(Resource.Layout.CollageCreationLayout);
			base.OnCreate(bundle);
			using (new PerformanceTester("Total OnCreate Time"))
			{
				This = this;				

				ImageAquiringService = ImageAquiringService.Init(this);

				using (new PerformanceTester("Init Third Party Controls"))
				{
					_progress = new LoadingProgressDialogAnimation(this);
					_viewContainer = CollageControlViewFinder.In(this.BindingView).ViewGroup(Resource.Id.collageCreation_layout_ViewContainer);
					_undoButtonContainer = CollageControlViewFinder.In(this.BindingView).ViewGroup(Resource.Id.collageCreation_layout_UndoButtonContainer);
					_undoButton = CollageControlViewFinder.In(this.BindingView).ImageButton(Resource.Id.collageCreation_layout_UndoButton);
					_redoButtonContainer = CollageControlViewFinder.In(this.BindingView).ViewGroup(Resource.Id.collageCreation_layout_RedoButtonContainer);
					_redoButton = CollageControlViewFinder.In(this.BindingView).ImageButton(Resource.Id.collageCreation_layout_RedoButton);
					CollageContainer = CollageControlViewFinder.In(this.BindingView).ViewGroup<ZoomLayout>(Resource.Id.collage_creation_collage_container);
					CollageContainer.LayoutChange += CollageContainer_LayoutChange;

					_collageCreationDoneButton = CollageControlViewFinder.In(this.BindingView).Button(Resource.Id.collageCreation_layout_ButtonDone);
					_topMenuOptionsLayout = CollageControlViewFinder.In(this.BindingView).LinearLayout(Resource.Id.collageCreation_layout_TopMenuOptions);
					_deleteButton = CollageControlViewFinder.In(this.BindingView).ImageButton(Resource.Id.collageCreation_layout_DeleteButton);
					_layerUpButton = CollageControlViewFinder.In(this.BindingView).Button(Resource.Id.collageCreation_layout_layerUpButton);
					_layerDownButton = CollageControlViewFinder.In(this.BindingView).Button(Resource.Id.collageCreation_layout_LayerDownButton);
					_layerButton = CollageControlViewFinder.In(this.BindingView).ImageButton(Resource.Id.collageCreation_layout_LayerButton);
					_layerButtonLayout = CollageControlViewFinder.In(this.BindingView).FrameLayout(Resource.Id.collageCreation_layout_LayerButtonLayout);
					BottomMenuContainer = CollageControlViewFinder.In(this.BindingView).FrameLayout(Resource.Id.collageCreation_layout_BottomMenuContainer);
					AdjustmentControlsContainer = CollageControlViewFinder.In(this.BindingView).FrameLayout(Resource.Id.collageCreation_layout_AdjustmentControlsContainer);
					_duplicateButton = CollageControlViewFinder.In(this.BindingView).ImageButton(Resource.Id.collageCreation_layout_DuplicateButton);

					_undoButton.Enabled = false;
					_redoButton.Enabled = false;
					_undoButton.Click += (s, e) => (CollageController as CommonCollageController)?.Undo();
					_redoButton.Click += (s, e) => (CollageController as CommonCollageController)?.Redo();

					_collageCreationDoneButton.Click += (s, e) => ShowCollageCreationDoneDialog();
					_deleteButton.Click += (s, e) => Delete();
					_layerUpButton.Click += (s, e) => BringToFront();
					_layerDownButton.Click += (s, e) => SendToBack();
					_layerButton.Click += (s, e) => ShowLayerOptions();
					_duplicateButton.Click += (s, e) => DuplicateShape();
				}
			}
		}


		public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			if (requestCode == 1001)
			{
				bool isCameraPermissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
				bool isStoragePermissionGranted = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted;
				if (isCameraPermissionGranted && isStoragePermissionGranted)
				{					
					ImageAquiringService.AquirePhotoFromCameraAsync();
				}
			}

			if (requestCode == 1002)
			{
				bool isStoragePermissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
				if (isStoragePermissionGranted)
				{					
					ImageAquiringService.AquirePhotosFromMediaLibraryAsync();
				}
			}

			if (requestCode == 1003)
			{
				bool isStoragePermissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
				if (isStoragePermissionGranted)
				{					
					Save();
				}
				else
				{
					await UserMessageService.ShowErrorMessage(GetLocalizedString(Resource.String.Error_SavePhoto_NoStoragePermission));
				}
			}
		}

		public void SavePhoto()
		{
			// If storage permission not available, permission request will trigger.
			if (AppPermissionsHelper.CheckAndRequestStoragePermissionWhenPhotoSaved(this))
			{
				Save();
			}
		}


		private async void Save()
		{
			// Saving works this way:
			// 1) Save bitmap into memory.
			// 2) Create jpg file from it.
			// 3) Directly write into file. 
			// 4) Inform gallery about the new file.			
			try
			{
				Context context = Android.App.Application.Context;
				LoadingProgressDialogAnimation.LoadingText = GetLocalizedString(Resource.String.CollageShare_Save);
				using (CollageController.GetIsBusySetter())
				{					
					var directory = await ImageAquiringService.CreateDirectoryForPictures();

					var photoSaver = new ShareAndSaveBase(CollageController);
					using (var res = await photoSaver.Save(SizeConstants.OutputQuality, this))
					{                        
#if DEBUG
                        DEBUG_ShowBitmap(res.Bitmap.Copy(res.Bitmap.GetConfig(), false));
#endif
						using (var image = SKImage.FromBitmap(res.Bitmap.ToSKBitmap()))
						{
							var data = image.Encode(SKEncodedImageFormat.Jpeg, GlobalConstants.JpegExportQuality);
							var filename = "image-" + System.Guid.NewGuid() + ".jpg";
							using (var bitmapFile = new Java.IO.File(directory, filename))
							{
								bitmapFile.CreateNewFile();
								using (var outputStream = new FileOutputStream(bitmapFile))
								{
									await outputStream.WriteAsync(data.ToArray());
								}

								ShowInGallery(context, bitmapFile);								
							}
						}
					}
					
					Toast.MakeText(context, PhotoSavedMessage, ToastLength.Short).Show();
					CollageController.Menu.ShowDefaultMenu();

					CommonAppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.MainPage);
				}				
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(Save));
			}
			finally
			{
				LoadingProgressDialogAnimation.LoadingText = null;
			}
		}

		private string GetLocalizedString(int id)
		{
			return PhototasticAndroid.Environment.AppEnvironment.Activity.Resources.GetLocalizedString(id);
		}

		private async void ShowInGallery(Context context, Java.IO.File bitmapFile)
		{
			try
			{
				MediaScannerConnection.ScanFile(context, new string[] { bitmapFile.Path }, new string[] { "image/jpeg" }, null);

				ContentValues values = new ContentValues();
				values.Put(MediaStore.MediaColumns.MimeType, "image/jpeg");
				values.Put(MediaStore.MediaColumns.DateAdded, JavaSystem.CurrentTimeMillis());
				values.Put("datetaken", JavaSystem.CurrentTimeMillis());
				values.Put(MediaStore.MediaColumns.Data, bitmapFile.AbsolutePath);
				ContentResolver cr = context.ContentResolver;
				cr.Insert(MediaStore.Images.Media.ExternalContentUri, values);

				Android.Net.Uri contentUri = Android.Net.Uri.FromFile(bitmapFile);
				Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
				mediaScanIntent.SetData(contentUri);
				context.SendBroadcast(mediaScanIntent);
			}
			catch (Exception ex)
			{
				await CommonAppEnvironment.Current.UserMessageService.ShowAndLogException(ex, "Sorry, but an error occurred :(");
			}
		}

		protected override async void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			await InitAppEnvironment();
			await InitCollageControl();
			HidePopup();

			await CollageController.HandlePhotoResult(this, requestCode, resultCode, data);
		}
		#endregion

		private void ShowCollageCreationDoneDialog()
		{
			try
			{
				if (_menu.BottomMenu.IsAddMenuFlyoutShowing)
				{
					_menu.BottomMenu.ToggleAddFlyoutMenu();
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(ShowCollageCreationDoneDialog));
			}
			finally
			{
				PhototasticActivity.Environment.NavigationService.NavigateTo(NavigationPageType.CollageSharingPage, CollageController);
			}
		}


		private void DuplicateShape()
		{
			(CollageController as CommonCollageController).DuplicateShape();
		}

		private void BringToFront()
		{
			(CollageController as CommonCollageController).CollageShape.LayerUp();
		}

		private void SendToBack()
		{
			(CollageController as CommonCollageController).CollageShape.LayerDown();
		}

		private void Delete()
		{
			if (IsAnyShapeSelected)
			{
				(CollageController as CommonCollageController).DeleteSelected();
			}
		}

		private void ShowLayerOptions()
		{
			_layerButtonLayout.Visibility = !_isLayerLayoutVisible ? ViewStates.Visible : ViewStates.Gone;
			_isLayerLayoutVisible = !_isLayerLayoutVisible;
			_layerButtonLayout.BringToFront();
		}
		
		private async void CollageContainer_LayoutChange(object sender, View.LayoutChangeEventArgs e)
		{
			if (_isInit) return;
			if (CollageContainer.MeasuredWidth > 0 && CollageContainer.MeasuredHeight > 0)
			{
				CollageContainer.LayoutChange -= CollageContainer_LayoutChange;
				await Task.Delay(100).NoSyncBack();
				RunOnUiThread(async () =>
				{
					await InitCollageControl();					
				});				
			}
		}

		private async Task InitCollageControl()
		{
			if (_isInit) return;
			_isInit = true;

			try
			{
				UpdateUndoRedoButtons();
				using (new PerformanceTester("A3"))
				{
					var factory = new CollageControlFactory(CollageContainer);

					var shapeRegister = new ShapeRegister();
					CollageShape = new CollageShape(shapeRegister, factory, new ImageSizeCache(), PhototasticActivity.Environment.AppState.UndoRedoChain);					

					CollageController = new CollageController(PhototasticActivity.Environment, (IAndroidCollageCreationPage)this, CollageShape, ImageAquiringService, CollageContainer,
					   PhototasticActivity.Environment.AppState.CurrentCollage.IsDesignCollage);

					PhototasticAndroid.Environment.AppEnvironment.Current.AppState.UndoRedoChain.PropertyChanged += UndoRedoChain_PropertyChanged;

					PopupHandler = new PopupHandler(this, CollageController, ImageAquiringService);

					_menu = new MenuController(CollageController, this);

					_menu.BottomMenu = new BottomMenuController(CollageController, _menu, this);
					
					CollageController.FinishInit(new SetTileColorDialogHandler(CollageController), _menu);
					(CollageController as CommonCollageController).SelectionManager.SelectionChangedEvent += SelectionManager_SelectionChangedEvent;
					CollageContainer.AddView(CollageShape.GetView());
				}

				using (new PerformanceTester("CollageController.Init"))
				{
					CollageState state = PhototasticActivity.Environment.AppState.CurrentCollage;
					await CollageController.Init(state);
				}

				using (new PerformanceTester("Add Images"))
				{
					await AddImageStoreFilesToCollage();
				}				

				await Task.Delay(100);
				(CollageController as CommonCollageController).HandleCollageZoom(300);

				_menu.ShowDefaultMenu();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(InitCollageControl));
				return;
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void SelectionManager_SelectionChangedEvent(object sender, EventArgs e)
		{
			SetMenuButtonVisibility();
			_menu.ShowMenuBasedOnSelection(default(PointF));
		}

		private void SetMenuButtonVisibility()
		{
			var selectionState = (CollageController as CommonCollageController).SelectionState;
			var isFreePhotoSelected = (CollageController as CommonCollageController).IsFreePhotoSelected;

            bool isPhotoStateSelection = isFreePhotoSelected || selectionState == SelectionState.ImageSelected || selectionState == SelectionState.ContainerSelected || selectionState == SelectionState.EmptyTileState;

			bool isVisible = isPhotoStateSelection;
			if (!isVisible)
			{
				_layerButtonLayout.Visibility = ViewStates.Gone;
				_isLayerLayoutVisible = false;
			}

			_collageCreationDoneButton.Visibility = isVisible ? ViewStates.Gone : ViewStates.Visible;
			_topMenuOptionsLayout.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
			_layerButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
			_duplicateButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;

			_layerButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
			_duplicateButton.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
		}
		
		private void UndoRedoChain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			UpdateUndoRedoButtons();
		}

		private void UpdateUndoRedoButtons()
		{
			var chain = PhototasticActivity.Environment.AppState.UndoRedoChain;

			_undoButton.Enabled = chain.CanUndo;
			_redoButton.Enabled = chain.CanRedo;

			_undoButton.ImageAlpha = _undoButton.Enabled ? 255 : 111;
			_redoButton.ImageAlpha = _redoButton.Enabled ? 255 : 111;
		}	

		#region AquireImages
		private async Task AddImageStoreFilesToCollage()
		{
			if (ImageStore.HasFiles)
			{
				AquiredImagesHandler aquiredImagesHandler = CreateAquiredImagesHandler();
				await aquiredImagesHandler.AddImagesToCollage();
			}
		}

		private AquiredImagesHandler CreateAquiredImagesHandler()
		{
			var files = ImageStore.Files.ToList();
			ImageStore.RemoveAll();

			return new AquiredImagesHandler(CollageShape, null, files, new ImageSizeCache());
		}
		#endregion

		public override bool DispatchTouchEvent(MotionEvent ev)
		{
			if (IsBusy)
				return true;

			return base.DispatchTouchEvent(ev);
		}


		public void ShowDialogPopupWindow(View fw)
		{
		}

		public void HideDialogPopupWindow()
		{
		}

		public void ShowPopup(View view, PointF where, GravityFlags gravity)
		{
			if (_popup == null)
			{
				_popup = new PopupWindow(view, view.MeasuredWidth, view.MeasuredHeight) { AnimationStyle = PhototasticAndroid.Resource.Style.animation };
			}

			_popup.ContentView = view;
			_popup.Width = view.MeasuredWidth;
			_popup.Height = view.MeasuredHeight;
			_popup.ShowAtLocation(CollageContainer, gravity, (int)where.X, (int)where.Y);
		}

		public bool HidePopup()
		{
			bool retVal = false;
			try
			{
				if (_menu.BottomMenu.IsAddMenuFlyoutShowing)
				{
					_menu.BottomMenu.ToggleAddFlyoutMenu();
					retVal = true;
				}

				if (_popup?.IsShowing ?? false)
				{
					_popup?.Dismiss();
					retVal = true;
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, "HidePopup");
			}
			return retVal;
		}

		public override void Dispose()
		{
			base.Dispose();
			if (! _isDisposed)
			{
				_isDisposed = true;
				PhototasticActivity.Environment.AppState.UndoRedoChain.PropertyChanged -= UndoRedoChain_PropertyChanged;
				if ((CollageController as CommonCollageController)?.SelectionManager != null)
				{
					(CollageController as CommonCollageController).SelectionManager.SelectionChangedEvent -= SelectionManager_SelectionChangedEvent;
				}
				CollageController?.Dispose();
			}
		}

		public void HideAddImageToEmptyTilePopup() => HideDialogPopupWindow();		
		public async void ShowAddImageToEmptyTilePopup(PointF transformed)
		{
			await ImageAquiringService.AquirePhotosFromMediaLibraryAsync();
		}

		public Task CheckRegionAndRequestUpgradePurchase(PurchaseProductOriginPage sourcePage)
		{
			return Task.CompletedTask;
		}
	}
}
