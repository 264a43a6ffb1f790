/*
 * Shows a small save or share menu after a collage is made, and lets the caller await its closing.
 * ShowCollageCreationDoneDialog stores the controller in a static field, builds the dialog, and
 * awaits a TaskCompletionSource. The task is true when an option was tapped and false when the
 * dialog was cancelled. Saving is handed to the current activity. Sharing exports the collage and
 * copies the full-size image into a local SharedCollages folder. It then offers that copy to other
 * apps through a FileProvider content URI.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PCLStorage;
using Plugin.CurrentActivity;
using Phototastic10.Common;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls;
using Galdaria.Common.Portable.Extensions;
using AppEnvironment = PhototasticAndroid.Environment.AppEnvironment;
using OutputQuality = Phototastic.Common.OutputQuality;
using SizeConstants = Phototastic.Common.SizeConstants;

namespace PhototasticAndroid.Screens.CollageCreation.Dialogs
{
	public class DoneWithCollageCreationDialog
	{
		/// <summary>
		/// Static, so it is shared by all instances; ShowCollageCreationDoneDialog sets it before
		/// building the dialog, and the latest call wins.
		/// </summary>
		private static CollageCreation.CollageController _collageController;
		private readonly Dialog _dialog;
		private readonly CollageCreation.CollageCreationActivity _activity;
		private readonly TaskCompletionSource<bool> _dialogTcs;

		private TextView _saveCollageTextView;
		private ViewGroup _saveCollageLayout;

		private TextView _shareCollageTextView;
		private ViewGroup _shareCollageLayout;

		public string SaveCollageHeading => AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Savecollage);
		public string ShareCollageHeading => AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Share);
		private string PhotoSavedMessage => AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.PicSavedInGallary);

		public DoneWithCollageCreationDialog()
		{
			// Null if the foreground activity is not a CollageCreationActivity; the save click
			// then does nothing.
			_activity = CrossCurrentActivity.Current.Activity as CollageCreation.CollageCreationActivity;

			_dialogTcs = new TaskCompletionSource<bool>();

			_dialog = new Dialog(CrossCurrentActivity.Current.Activity, Resource.Style.AppTheme);
			_dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;

			ShowAlertDialogAtTopRightCorner();
		}

		/// <summary>
		/// Pins the window to the top right at full width, offset 100 pixels from the top. It runs
		/// in the constructor, before the content is set.
		/// </summary>
		private void ShowAlertDialogAtTopRightCorner()
		{
			var window = _dialog.Window;
			var wlp = window.Attributes;
			wlp.Gravity = GravityFlags.Top | GravityFlags.Right;
			wlp.Width = ViewGroup.LayoutParams.MatchParent;
			wlp.Y = 100;
			window.Attributes = wlp;
		}

		private void CreateDialogAndShow()
		{
			var view = CrossCurrentActivity.Current.Activity.LayoutInflater.Inflate(Resource.Layout.DoneWithCollage_Dialog, null);
			_saveCollageTextView = view.FindViewById<TextView>(Resource.Id.saveCollageTextView);
			_saveCollageLayout = view.FindViewById<ViewGroup>(Resource.Id.saveCollageLayout);
			_shareCollageTextView = view.FindViewById<TextView>(Resource.Id.shareCollageTextView);
			_shareCollageLayout = view.FindViewById<ViewGroup>(Resource.Id.shareCollageLayout);

			_saveCollageTextView.Text = SaveCollageHeading;
			_shareCollageTextView.Text = ShareCollageHeading;

			_saveCollageLayout.Click += (s, e) =>
			{
				DimissDialog();
				_activity?.SavePhoto();
			};

			_shareCollageLayout.Click += (s, e) =>
			{
				DimissDialog();
				SharePhoto();
			};

			_dialog.SetContentView(view);
			_dialog.SetCancelable(true);
			_dialog.Show();
			// TrySetResult(false) runs first, so the task completes with false. The later
			// TrySetResult(true) in DimissDialog is then ignored.
			_dialog.CancelEvent += (s, e) =>
			{
				_dialogTcs.TrySetResult(false);
				DimissDialog();
			};
		}

		private void DimissDialog()
		{
			_dialog?.Hide();
			_dialog?.Dismiss();
			_dialog?.Dispose();
			_dialogTcs.TrySetResult(true);
		}

		public static async Task<bool> ShowCollageCreationDoneDialog(CollageCreation.CollageController collageController)
		{
			_collageController = collageController;
			var doneDialog = new DoneWithCollageCreationDialog();
			doneDialog.CreateDialogAndShow();
			return await doneDialog._dialogTcs.Task;
		}
		
		/// <summary>
		/// Async void, so the caller cannot await it. The busy setter's using block spans every
		/// await, and the controller stays busy until the share intent has been launched.
		/// </summary>
		private async void SharePhoto()
		{
			using (_collageController.GetIsBusySetter())
			{
				var title = Application.Context.Resources.GetLocalizedString(Resource.String.Share);
				var photoSaver = new ShareAndSaveBase(_collageController);
				// Exports the collage at the output quality; the result is disposed when the block
				// ends, after its full-size image has been copied.
				using (var photos = await photoSaver.Save(SizeConstants.OutputQuality, _activity))
				{
					var currentActivity = CrossCurrentActivity.Current.Activity;

					var target = await CopyFullSizeImageToSharedCollagesFolder(photos);

					var file = new Java.IO.File(target.Path);

					// Files cannot be handed to other apps by path, so the copied file is wrapped
					// in a content URI under this provider authority.
					var contentUri = FileProvider.GetUriForFile(currentActivity, "com.galdaria.phototastic_collage.fileprovider", file);

					var shareIntent = new Intent(Intent.ActionSend);
					shareIntent.SetType("image/*");
					shareIntent.PutExtra(Intent.ExtraStream, contentUri);
					shareIntent.SetFlags(ActivityFlags.GrantReadUriPermission);

					var intent = Intent.CreateChooser(shareIntent, title);

					// On these older API levels, read permission is also granted directly to each
					// package that can handle the chooser intent.
					if (Build.VERSION.SdkInt <= BuildVersionCodes.Kitkat)
					{
						var resInfoList = currentActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
						foreach (var resolveInfo in resInfoList)
						{
							var packageName = resolveInfo.ActivityInfo.PackageName;
							Application.Context.GrantUriPermission(packageName, contentUri, ActivityFlags.GrantReadUriPermission);
						}
					}

					// Launches only if some activity can resolve the intent, so nothing is thrown
					// on a device without a share target.
					if (intent.ResolveActivity(currentActivity.PackageManager) != null)
					{
						currentActivity.StartActivity(intent);
					}
				}
			}
		}

		private async Task<IFile> CopyFullSizeImageToSharedCollagesFolder(ExportImageResult photos)
		{
			// Reuses the folder if it exists. Naming the copy after the collage id, with
			// GenerateUniqueName, gives repeated shares of the same collage separate files instead
			// of overwriting.
			IFolder sharedCollagesFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("SharedCollages", CreationCollisionOption.OpenIfExists).NoSyncBack();
			var source = await FileSystem.Current.GetFileFromPathAsync(photos.FullSizeImagePath);
			var target = await sharedCollagesFolder.CreateFileAsync(_collageController.CollageState.Id + ".jpg", CreationCollisionOption.GenerateUniqueName);
			await source.CopyTo(target);
			return target;
		}
	}
}
