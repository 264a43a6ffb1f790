/*
 * Hosts the start screen: a two-page, non-swipeable pager with the home tab at index 0 and the
 * creations tab at index 1. A bottom bar's home and creations buttons switch pages and swap icon
 * alpha, and its add button starts photo picking. OnCreate initialises the app environment before
 * building the shared ImageAquiringService, which both tabs receive when the pager builds them.
 * Photos returned by pickers arrive in OnActivityResult, which fills the ImageStore, sets a
 * collage template and starts the next activity. OnResume refreshes the tabs, and the home tab's
 * busy flag, reported through HandleLoader, stops Back from closing the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using PhototasticAndroid.Extensions;
using System;
using System.Collections.Generic;
using Android.Content;
using PCLStorage;
using Galdaria.Common.Portable.Helpers;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Android.Views.Animations;
using PhototasticAndroid.Controls;
using AndroidX.Fragment.App;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Screens.CollageCreation;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Phototastic.Common.Environment;
using Phototastic.Common.Android.Controls;
using Phototastic.Common.Extensions;
using Phototastic.Common.Imaging;
using Plugin.CurrentActivity;
using Galdaria.Common.Platform.DebugLog;
using static GalaSoft.MvvmLight.ViewModelBase;
using AppEnvironment = PhototasticAndroid.Environment.AppEnvironment;
using Result = Android.App.Result;

namespace PhototasticAndroid.Screens.Start
{
    /// <summary>
    /// Portrait only, with the soft keyboard always hidden on entry.
    /// </summary>
    [Activity(WindowSoftInputMode = SoftInput.StateAlwaysHidden, ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartActivity : PhototasticActivity, ILoggable
    {
        private ImageAquiringService _imageAquiringService;
        private CreationsTab _creationsTab;
        private HomeTab _homeTab;
        private NonSwipeableViewPager _viewPager;
        private ImageView _yourCreationImageViewIcon;
        private ImageView _homeImageViewIcon;
        private LoadingProgressDialogAnimation _progress;
        private LinearLayout _homeLayout;
        private LinearLayout _addLayout;
        private LinearLayout _yourCreationLayout;
        private bool _isBusy;
        /// <summary>
        /// Resolved on every access from the shared environment, so it returns whatever ImageStore
        /// the environment holds at that moment.
        /// </summary>
        private static ImageStore ImageStore => PhototasticActivity.Environment.ImageStore;

        /// <summary>
        /// Empty override: the base implementation is never called, so nothing is written into
        /// outState.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
        }

        /// <summary>
        /// async void lifecycle method. Everything after the await runs once InitAppEnvironment
        /// completes, which can be after OnCreate has already returned to Android.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            // Passing null makes the base class ignore any saved state, so the activity always
            // builds fresh.
            base.OnCreate(null);
            SetContentView(Resource.Layout.MainActivity);
            _progress = new LoadingProgressDialogAnimation(this, Resource.Drawable.anim_loading_spinner);
            _homeLayout = FindViewById<LinearLayout>(Resource.Id.homeButtonLayout);
            _addLayout = FindViewById<LinearLayout>(Resource.Id.addButtonLayout);
            _yourCreationLayout = FindViewById<LinearLayout>(Resource.Id.yourCreationLayout);
            _yourCreationImageViewIcon = FindViewById<ImageView>(Resource.Id.yourCreationImageViewIcon);
            _homeImageViewIcon = FindViewById<ImageView>(Resource.Id.homeImageViewIcon);
            // Home is the starting page, so the creations icon starts in its unselected alpha.
            _yourCreationImageViewIcon.ToggleAlpha(false);
            await InitAppEnvironment();
            // Must exist before SetupViewPager runs, because the tab factories read this field
            // when they create HomeTab and CreationsTab.
            _imageAquiringService = new ImageAquiringService(ImageStore, this, typeof(ImagePickerActivity));
            _viewPager = FindViewById<NonSwipeableViewPager>(Resource.Id.viewpager);

            // Without a pager in the layout, no tabs are set up and the bottom-bar click handlers
            // are never attached.
            if (_viewPager != null)
            {
                SetupViewPager(_viewPager);
                _viewPager.CurrentItem = 0;
                SetEventsHandlers();
            }
        }

        private string GetCountryCode()
        {
            return CommonAppEnvironment.Current.ApplicationServices.GetCountryCode();
        }

        private void SetEventsHandlers()
        {
            _homeLayout.Click += HomeViewClicked; 
            _yourCreationLayout.Click += YourCreationClicked; 
            _addLayout.Click += AddLayoutClicked;
        }

        /// <summary>
        /// Page 0 is home; the two icons are toggled in opposite directions to mark the selected
        /// tab.
        /// </summary>
        private void HomeViewClicked(object sender, EventArgs e)
        {
            _viewPager.SetCurrentItem(0, true);
            _homeImageViewIcon.ToggleAlpha(true);
            _yourCreationImageViewIcon.ToggleAlpha(false);
        }

        private void YourCreationClicked(object sender, EventArgs e)
        {
            _viewPager.SetCurrentItem(1, true);
            _yourCreationImageViewIcon.ToggleAlpha(true);
            _homeImageViewIcon.ToggleAlpha(false);
        }
    

        private async void AddLayoutClicked(object sender, EventArgs e)
        {
            await _imageAquiringService.AquirePhotosFromMediaLibraryAsync();
        }

    
        /// <summary>
        /// The factory lambdas run when the adapter builds each page, not here, so _homeTab and
        /// _creationsTab stay null until then, which is why OnResume checks them.
        /// </summary>
        private void SetupViewPager(ViewPager viewPager)
        {
            var adapter = new GenericFragmentPagerAdaptor(SupportFragmentManager);
            adapter.AddFragmentView((i, v, b) =>
            {
                _homeTab = new HomeTab(i, v, _imageAquiringService, this, HandleLoader);
                return _homeTab.View;
            }, Resources.GetLocalizedString(Resource.String.mainMenu_Home));
            adapter.AddFragmentView((i, v, b) =>
            {
                _creationsTab = new CreationsTab(i, v, _imageAquiringService, this);
                return _creationsTab.View;
            }, Resources.GetLocalizedString(Resource.String.mainMenu_YourCreations));
            viewPager.Adapter = adapter;
        }

        /// <summary>
        /// Stores the home tab's busy state, which OnBackPressed reads.
        /// </summary>
        private void HandleLoader(bool isBusy)
        {
            _isBusy = isBusy;
        }

        /// <summary>
        /// The spinner is shown first, and OnResume hides it again; a cancelled result stops here.
        /// For request codes 0 and 1 with data and an Ok result, the "imagePathList" extra is read.
        /// A single path sets the one-photo template, copies the file into the ImageStore and opens
        /// CollageCreationActivity. Several paths, for example three, are handed to
        /// SelectTemplateForPhotosActivity instead. Separately, any request code that
        /// ImageAquiringResultHandler accepts is counted to pick a template.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _progress.ShowProgress(true); 
            bool navigateToCollageCreation = false;
            if (resultCode == Result.Canceled)
                return;
            if ((requestCode == 0 || requestCode == 1) && data != null)
            {
                try
                {
                    if (resultCode == Result.Ok)
                    {
                        IList<string> paths = data.GetStringArrayListExtra("imagePathList");
                        int numPhotos = paths.Count;
                        if (paths.Count > 0)
                        {
                            if (numPhotos == 1)
                            {
                                await SetCollageTemplateHelper.SetTemplateForNumberOfPhotos(numPhotos);
                                foreach (var filePath in paths)
                                {
                                    await ImageAquiringResultHandler.CopyFileAndAdd(filePath, ImageStore);
                                }

                                Intent intent = new Intent(this, typeof(CollageCreationActivity));
                                this.StartActivity(intent);
                            }
                            else
                            {
                                Intent intent = new Intent(this, typeof(SelectTemplateForPhotosActivity));
                                // The paths travel through a static property rather than intent
                                // extras, so they are assigned before the activity is started.
                                SelectTemplateForPhotosActivity.FilePaths = paths;
                                this.StartActivity(intent);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dbg.LogHandledException(ex, "OnActivityResult");
                }
            }
            if (!ImageAquiringResultHandler.IsRequestCodeInvalid(requestCode))
            {
                int numPhotos = ImageAquiringResultHandler.GetNumPhotosInActivityResult(this, requestCode, resultCode,data);
                // A negative count leaves the template untouched and prevents navigation; zero
                // sets the zero-photo template but does not navigate.
                if (numPhotos >= 0)
                {
                    await SetCollageTemplateHelper.SetTemplateForNumberOfPhotos(numPhotos);
                    navigateToCollageCreation = numPhotos > 0;
                }
            }
            // Files returned by the handler are added to the ImageStore before navigation, so
            // collage creation opens with them already present.
            List<IFile> files = await ImageAquiringResultHandler.OnActivityResult(this, requestCode, resultCode, data);
            foreach (IFile file in files)
            {
                ImageStore.Add(file);
            }
            if (navigateToCollageCreation)
            {
                Intent intent = new Intent(this, typeof(CollageCreationActivity));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Runs on every return to this screen. Creations are always reloaded, but home designs
        /// only when the home page is showing. An exception is logged, and the spinner is then left
        /// in whatever state it was in.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                if (_creationsTab != null)
                {
                    _creationsTab.LoadItemsAndUpdateView();
                }
                if (_homeTab != null && _viewPager.CurrentItem == 0)
                {
                    await _homeTab.LoadDesignsData();
                }
                _progress.ShowProgress(false);
            }
            catch (Exception ex)
            {
                Dbg.BreakAndLog(ex, nameof(OnResume));
            }
        }

        /// <summary>
        /// From the creations page Back returns to home instead of closing. On home it is ignored
        /// while the home tab reports busy; otherwise the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_viewPager.CurrentItem != 0)
                {
                    _viewPager.CurrentItem = 0;
                    _homeImageViewIcon.ToggleAlpha(true);
                    _yourCreationImageViewIcon.ToggleAlpha(false);
                }
                else
                {
                    if (_isBusy)
                    {
                        return;
                    }
                    Finish();
                }
            }
            catch (Exception e)
            {
                AppEnvironment.Current.Analytics.LogHandledException(e, nameof(OnBackPressed));
            }
        }

        /// <summary>
        /// Request code 1001 starts camera capture and 1002 starts library picking, each only when
        /// the first grant result is Granted; any other code is ignored. Neither call is awaited.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1001)
            {
                bool permissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
                if (permissionGranted)
                {
                    _imageAquiringService.AquirePhotoFromCameraAsync();
                }
            }
            if (requestCode == 1002)
            {
                bool permissionGranted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
                if (permissionGranted)
                {
                    _imageAquiringService.AquirePhotosFromMediaLibraryAsync();
                }
            }
        }
    }
}
