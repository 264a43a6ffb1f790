/*
 * Lets the user pick one or several gallery images, or take a photo, and returns the chosen paths
 * to the calling activity. OnCreate decides the mode, then folders are loaded from the media store
 * off the UI thread and placed in the spinner, whose selection rebuilds the thumbnail grid with a
 * fresh adapter. In multiple mode taps toggle entries in SelectedItemsList and the bottom strip;
 * the done button, or a single-mode tap, packs the list into the imagePathList extra with
 * Result.Ok and finishes. A camera result is answered instead with the stored capture path.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Listeners;
using PhototasticAndroid.ViewAdapters;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.Storage.Interfaces;
using Image = PhototasticAndroid.Screens.Start.Image;
using LoggingOption = Galdaria.Common.Portable.Profiling.LoggingOption;
using PhototasticAndroid.CustomViews;
using Android.Views;
using Android.Views.Animations;
using PhototasticAndroid.Screens.CollageCreation;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

namespace PhototasticAndroid.Screens.Start
{
    [Activity(Label = "ImagePickerActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ImagePickerActivity : PhototasticActivity
    {
        private ImageAquiringService _imageAquirer;
        private RecyclerView _recyclerView;
        private bool _isSingleImageSelection;
        private ViewGroup _selectedImagesContainer;

        private RecyclerView _selectedImagesRecyclerView;
        private SelectedImageAdapter _selectedImageAdapter;

        private RecyclerView.Adapter _adapter;
        private LoadingProgressDialogAnimation _progress;
        private Spinner _folderSelectionSpinner;
        private GallerySpinnerArrayAdapter _spinnerAdapter;
        /// <summary>
        /// Extensions passed to the media store loader to decide which files are listed; upper and
        /// lower case spellings appear as separate entries.
        /// </summary>
        private readonly string[] _supportedImageTypes = {".jpg", ".jpeg", "jpegx",".bmp", ".CR2", ".webp", ".heic", ".heif",".png",".JPG", ".JPEG", "JPEGX",  ".HEIC", "HEIF" , ".PNG", ".WEBP"};

        /// <summary>
        /// Key under which the last viewed folder's display name is saved by OnDestroy and read
        /// back in SetupFolderViewDropDown.
        /// </summary>
        private readonly string SelectedFolderKey = "SelectedFolderKey";

        /// <summary>
        /// Paths picked so far, in pick order; the selected-images strip adapter and the
        /// multiple-selection grid adapter are handed this same list instance.
        /// </summary>
        public List<string> SelectedItemsList { get; } = new List<string>();

        private IKeyValueStore Store => AppEnvironment.Current.SmallValuesStore;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            await InitAppEnvironment();
            SetContentView(Resource.Layout.image_picker);

            _selectedImagesContainer = FindViewById<ViewGroup>(Resource.Id.selected_images_container);
            _selectedImagesRecyclerView = FindViewById<RecyclerView>(Resource.Id.selected_images_recyclerview);

            _selectedImagesRecyclerView.SetDefaultRecyclerViewStyle();

            _selectedImageAdapter = new SelectedImageAdapter(SelectedItemsList, DeleteSelectedImage);
            _selectedImagesRecyclerView.SetAdapter(_selectedImageAdapter);
            
            // RequestCode 0 selects single mode; any other value, including the -1 default when
            // the extra is absent, gives multiple selection.
            var selectionTypeCode = Intent.GetIntExtra("RequestCode", -1);
            _isSingleImageSelection = selectionTypeCode == 0;

            _imageAquirer = new ImageAquiringService(PhototasticActivity.Environment.ImageStore, this, typeof(ImagePickerActivity));

            _recyclerView = this.FindViewById<RecyclerView>(Resource.Id.select_image_recyclerView);
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            var title = FindViewById<TextView>(Resource.Id.toolbar_title);
            title.SetTypeface(null, TypefaceStyle.Bold);

            var doneButton = FindViewById<Button>(Resource.Id.done_button);
            var backButton = FindViewById<ImageButton>(Resource.Id.collage_menu_back_button);
            toolbar.SetTitleTextColor(System.Drawing.Color.White.ToArgb());

            _progress = new LoadingProgressDialogAnimation(this, Resource.Drawable.loading_spinner);
            // The loading animation stays until SetupFolderViewDropDown has loaded the folders.
            _progress.ShowProgress(true);

            _folderSelectionSpinner = FindViewById<Spinner>(Resource.Id.folder_selection_spinner);
            // Removing before adding keeps a single subscription even if this runs again on the
            // same spinner.
            _folderSelectionSpinner.ItemSelected -= OnFolderChanged;
            _folderSelectionSpinner.ItemSelected += OnFolderChanged;
            

            if (_isSingleImageSelection)
            {
                // Inside this branch the argument is always false, so the done button is hidden;
                // single mode returns as soon as one image is tapped.
                doneButton.SetVisibility(!_isSingleImageSelection);
            }
            else
            {
                doneButton.Click -= DoneButton_Click;
                doneButton.Click += DoneButton_Click;
            }

            backButton.Click -= BackButton_Click;
            backButton.Click += BackButton_Click;

            GridLayoutManager layoutManager = new GridLayoutManager(this, 3);
            _recyclerView.SetLayoutManager(layoutManager);
            
            // Not awaited: OnCreate returns while folders load in the background.
            SetupFolderViewDropDown();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The spinner adapter is still null if the activity is destroyed before folders
            // finished loading, in which case nothing is saved.
            var selectedFolder = _spinnerAdapter?.GetSelectedFolder();
            if (selectedFolder != null)
            {
                Store.Backup(SelectedFolderKey, selectedFolder.BucketDisplayName);
            }
        }

        /// <summary>
        /// This await has no ConfigureAwait(false), so the code after the load resumes on the UI
        /// thread. The grid itself is filled when the spinner reports the selection through
        /// ItemSelected and OnFolderChanged.
        /// </summary>
        private async void SetupFolderViewDropDown()
        {
            var imageFolders = await LoadAllImagesFromMediaStore();
            _spinnerAdapter = new GallerySpinnerArrayAdapter(this, Resource.Layout.simple_spinner_item, imageFolders, () => _folderSelectionSpinner.SelectedItemPosition);
            _folderSelectionSpinner.Adapter = _spinnerAdapter;

            // With no saved name, null resolves to index 0, the all-images folder that
            // LoadAllImagesFromMediaStore puts first.
            var selectedFolderName = Store.Restore<string>(SelectedFolderKey, null);
            var selectedFolderIndex = _spinnerAdapter.GetFolderIndexByName(selectedFolderName);
            _folderSelectionSpinner.SetSelection(selectedFolderIndex);

            _progress.ShowProgress(false);
        }

        /// <summary>
        /// Builds the folder list with a synthetic all-images folder always at index 0, so the list
        /// is never empty even when loading fails, and logs the photo count to analytics rounded
        /// down to thousands.
        /// </summary>
        private async Task<List<ImagesFolder>> LoadAllImagesFromMediaStore()
        {
            using (var performanceTester = new PerformanceTester(nameof(ImagePickerActivity) + "." + nameof(LoadAllImagesFromMediaStore), LoggingOption.OpenCloseOnly))
            {
                bool error = false;
                List<ImagesFolder> imageFolders = new List<ImagesFolder>();
                try
                {
                    await Task.Run(() =>
                    {
                        // The media store query runs on a thread-pool thread;
                        // ConfigureAwait(false) lets the rest of this method continue there too.
                        imageFolders = ImagesFolder.LoadFoldersFromMediaStore(ContentResolver, _supportedImageTypes);
                    }).ConfigureAwait(false);
                }
                catch (System.Exception ex)
                {
                    // On failure imageFolders keeps the empty list, so callers get only an empty
                    // all-images folder.
                    error = true;
                    AppEnvironment.Current.Analytics.LogHandledException(ex, nameof(LoadAllImagesFromMediaStore));
                }


                // 1. Alle Fotos Ordner
                var allImages = imageFolders.SelectMany(x => x.Images).OrderByDescending(x => x.Timestamp).ToArray();
                // Flattens every folder's images and sorts them newest first by Timestamp.
                var allPhotosFolder = new ImagesFolder("", Resources.GetLocalizedString(Resource.String.all_images),
                    allImages);
                imageFolders.Insert(0, allPhotosFolder);
                
                if (!error)
                {
                    const int bucketSize = 1000;
                    // Integer division rounds down to a multiple of 1000: 2345 photos log as 2000,
                    // and 999 as 0.
                    var bucket = (allPhotosFolder.Images.Count() / bucketSize) * bucketSize;
                    AppEnvironment.Current.Analytics.LogDeviceInfo("NumberOfPhotos", bucket.ToString());
                }
                else
                {
                    AppEnvironment.Current.Analytics.LogDeviceInfo("NumberOfPhotos", "Error loading");
                }

                return imageFolders;
            }
        }

        public override void OnBackPressed()
        {
            // Finishes without calling SetResult, so the caller receives the default cancelled
            // result.
            BackButton_Click(null, null);
        }

        private async void OpenCamera()
        {
            await _imageAquirer.AquirePhotoFromCameraAsync();
        }

        private void OnFolderChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Events that arrive before the spinner adapter exists, or positions with no folder,
            // end here.
            var selectedFolder = _spinnerAdapter?.GetFolderAt(e.Position);
            if (selectedFolder == null)
                return;
            
            SelectFolder(selectedFolder);
        }

        private void SelectFolder(ImagesFolder selectedFolder)
        {
            try
            {
                // Starting from an empty list means a null folder still yields a grid with only
                // the camera cell.
                var imagePaths = new List<string>();
                if (selectedFolder != null)
                {
                    imagePaths.AddRange(selectedFolder.Images.Select(x => x.AbsolutePath));
                }

                SetupRecyclerView(imagePaths);
            }
            catch (System.Exception e)
            {
                Dbg.BreakAndLog(e, nameof(SelectFolder));
            }
        }
        
        private void SetupRecyclerView(List<string> imagePaths)
        {
            if (imagePaths == null) return;
            // A new adapter is built for every folder change; the multiple-selection adapter is
            // given SelectedItemsList so picks made in other folders still show as selected here.
            this._adapter = _isSingleImageSelection
                ? (RecyclerView.Adapter)new SingleImagePickerRecyclerViewAdapter(imagePaths, SetSelectedItem, OpenCamera)
                : (RecyclerView.Adapter)new MultipleImagePickerRecyclerViewAdapter(imagePaths, OnSelectedItemClicked, OpenCamera, SelectedItemsList);

            RunOnUiThread(() =>
            {
                _recyclerView.SetAdapter(_adapter);
                _recyclerView.AddOnScrollListener(new ImagePickerRecyclerViewOnScrollListner());
            });
        }

        private void DoneButton_Click(object sender, System.EventArgs e)
        {
            SubmitSelectedImagesToNextScreen();
        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        private void SetSelectedItem(string url)
        {
            // Single mode keeps at most one path and returns it at once.
            SelectedItemsList.Clear();
            SelectedItemsList.Add(url);

            SubmitSelectedImagesToNextScreen();
        }

        private void SubmitSelectedImagesToNextScreen()
        {
            // Copies the paths into a new list for the result intent; the caller reads them under
            // the imagePathList extra.
            var imageUris = new List<string>();
            foreach (var path  in SelectedItemsList)
            {
                imageUris.Add(path);
            }
            var intent = new Intent();
            intent.PutStringArrayListExtra("imagePathList", imageUris);
            SetResult(Result.Ok, intent);

            Finish();
        }

        /// <summary>
        /// isItemAlreadyInList is the item's state before the tap, so true removes and false adds;
        /// tapping an already selected image passes true and drops it.
        /// </summary>
        private void OnSelectedItemClicked(bool isItemAlreadyInList, string url)
        {
            if (isItemAlreadyInList)
            {
                SelectedItemsList.Remove(url);
            }
            else
            {
                SelectedItemsList.Add(url);
            }
            _selectedImageAdapter.NotifyDataSetChanged();

            SetSelectedImagesContainerVisibility(SelectedItemsList.Count > 0);
        }

        private void SetSelectedImagesContainerVisibility(bool isVisibile)
        {
            // Returns early when the container is already in the requested state, so repeated adds
            // or removes don't replay the slide.
            var animationAlreadyVisible = isVisibile && _selectedImagesContainer.Visibility == ViewStates.Visible;
            var animationAlreadyInVisible = !isVisibile && _selectedImagesContainer.Visibility == ViewStates.Gone;

            if (animationAlreadyVisible || animationAlreadyInVisible)
            {
                return;
            }
            _selectedImagesContainer.SetVisibility(isVisibile);

            // Showing slides up from the container's own height to 0, hiding slides down from 0 to
            // its height: a 300-pixel container moves from 300 to 0 when shown. Duration is in
            // milliseconds.
            var fromY = isVisibile ? _selectedImagesContainer.Height : 0;
            var toY = isVisibile ? 0 : _selectedImagesContainer.Height;

            var animate = new TranslateAnimation(0, 0, fromY, toY) { Duration = 200 };
            _selectedImagesContainer.StartAnimation(animate);
        }

        /// <summary>
        /// Removal from the strip: drops the path from SelectedItemsList, clears its flag in the
        /// grid adapter, then redraws the grid so the thumbnail loses its selected look.
        /// </summary>
        private void DeleteSelectedImage(string url)
        {
            OnSelectedItemClicked(true, url);
            (_adapter as MultipleImagePickerRecyclerViewAdapter).UpdateSelectedList(url);
            _adapter.NotifyDataSetChanged();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any result that is not cancelled is treated as a camera capture.
            if (resultCode == Result.Canceled)
                return;
            // else Result.Ok

            var imageUris = new List<string>();
            // The captured file's path is read from the shared small-values store under this key
            // rather than from data.
            var fileUri = Phototastic.Common.Environment.CommonAppEnvironment.Current.SmallValuesStore.Restore<string>("ImageAquirerCameraFileName");
            imageUris.Add(fileUri);

            var intent = new Intent();
            intent.PutStringArrayListExtra("imagePathList", imageUris);
            SetResult(Result.Ok, intent);
            Finish();
        }

        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1001)
            {
                // Only the first grant result is checked; when it is granted the camera capture is
                // started again.
                var isCameraPermissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
                if (isCameraPermissionGranted)
                {
                    await _imageAquirer.AquirePhotoFromCameraAsync();
                }
            }
        }
    }
}
