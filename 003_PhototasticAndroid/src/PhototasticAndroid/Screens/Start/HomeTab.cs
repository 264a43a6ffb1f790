/*
 * Builds the home tab of the start screen: a subscription upsell strip, two horizontal lists of
 * trending and new designs, a version label, and buttons that start the different collage flows.
 * The constructor wires every view and click handler, then starts LoadDesignsData, which fills the
 * two ObservableCollection fields from the shared TrendingDesignViewModel and passes them to their
 * adapters. Tapping a premium design stores its id and pack name in CommonAppEnvironment and opens
 * the subscription page. Tapping any other design loads its collage state while IsBusy drives both
 * a local spinner and the owner's loader callback. A PurchaseHelper change listener hides the
 * upsell once a subscription becomes active.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.InAppSubscription;
using PhototasticAndroid.Screens.CollageCreation;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.FancyCollageSelection.Adapters;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using static GalaSoft.MvvmLight.ViewModelBase;
using CommonAppEnvironment = Phototastic.Common.Environment.CommonAppEnvironment;
using AppEnvironment = PhototasticAndroid.Environment.AppEnvironment;

namespace PhototasticAndroid.Screens.Start
{
    /// <summary>
    /// Not a Fragment itself: the owning activity creates it inside a pager factory and shows its
    /// View.
    /// </summary>
    public class HomeTab
    {
        private readonly StartActivity _startActivity;
        private TextView _versionNumberTextView;
        private LoadingProgressDialogAnimation _progress;

        private NewDesignsAdapter _designPackAssetsAdapter;
        private TrendingDesignsAdapter _trendingDesignPackAssetsAdapter;
        private RecyclerView _newDesignsRecyclerView;
        private TextView _newDesignsHeader;

        private RecyclerView _trendingDesignsRecyclerView;
        private TextView _trendingDesignsHeader;

        /// <summary>
        /// Both collections start empty and are replaced by reference with the view model's own
        /// collections in LoadDesignsData, so after loading they are the same instances the view
        /// model holds.
        /// </summary>
        private ObservableCollection<TrendingDesignAsset> _trendingDesigns = new ObservableCollection<TrendingDesignAsset>();
        private ObservableCollection<TrendingDesignAsset> _newDesigns = new ObservableCollection<TrendingDesignAsset>();

        private LinearLayout _recyclerViewContainer;
        private TextView _upgradeSubscribedTextView;
        private bool _isBusy;
        /// <summary>
        /// Owner callback that reports busy state; the IsBusy setter invokes it on every
        /// assignment.
        /// </summary>
        private Action<bool> _isLoaderShowing;

        private CommonAppEnvironment Environment => CommonAppEnvironment.Current;

        public FancyAssetContainerViewModel SelectedAssetContainer { get; set; }
        public View View { get; }

        /// <summary>
        /// Order matters here: the Set...RecyclerView calls create the adapters, lists and headers
        /// that LoadDesignsData and the PurchaseHelper handler use, so they run before either of
        /// them.
        /// </summary>
        public HomeTab(LayoutInflater inflater, ViewGroup parent, ImageAquiringService imageAquiringService, StartActivity startActivity, Action<bool> isLoaderShowing)
        {
            _isLoaderShowing = isLoaderShowing;
            _startActivity = startActivity;
            View = inflater.Inflate(Resource.Layout.HomeTab, parent, false);
            var seletionContainer = View.FindViewById<LinearLayout>(Resource.Id.designsSelectionLayout);
            _versionNumberTextView = View.FindViewById<TextView>(Resource.Id.home_VersionNumber);
            _progress = new LoadingProgressDialogAnimation(_startActivity, Resource.Drawable.anim_loading_spinner);
            seletionContainer.SetAnimatedClickHandler(() =>
            {
                LogAnalytics("Subscription");
                LogAndNavigateToSubscriptionPage(PurchaseProductOriginPage.YourCreationPage);
            });
            SetSubscriptionUpgradeRecyclerView();
            SetTrendingDesignsRecyclerView();
            SetNewDesignsRecyclerView();
            // Not awaited, so the constructor keeps running while designs load; LoadDesignsData
            // catches and logs its own exceptions.
            LoadDesignsData();
            // Runs on every PropertyChanged raised by PurchaseHelper, whichever property changed.
            // It only acts when the subscription is active: it swaps the label, hides the upsell
            // container and makes both design adapters rebind.
            Environment.PurchaseHelper.PropertyChanged += (sender, args) =>
            {
                if (Environment.PurchaseHelper.IsSubscriptionActive)
                {
                    _upgradeSubscribedTextView.Text = AppEnvironment.Context.Resources.GetLocalizedString(Resource.String.Upgrade_to_Phototastic_Premium_active_membership);
                    _recyclerViewContainer.SetVisibility(false);
                    _designPackAssetsAdapter.NotifyDataSetChanged();
                    _trendingDesignPackAssetsAdapter.NotifyDataSetChanged();
                }
            };
            // The label is the localized version prefix followed by the package VersionName, built
            // in GetAppVersion.
            String version = GetAppVersion();
            _versionNumberTextView.Text = version;
            var normalLayout = View.FindViewById<LinearLayout>(Resource.Id.designSelecetionLayout);
            var designLayout = View.FindViewById<LinearLayout>(Resource.Id.designShopLayout);
            var freeLayout = View.FindViewById<LinearLayout>(Resource.Id.freeModeLayout);
            var photoLayout = View.FindViewById<Button>(Resource.Id.chooseFromPhotos);

            normalLayout.SetAnimatedClickHandler(() =>
            {
                LogAnalytics("NormalCollage");
                Environment.NavigationService.NavigateTo(NavigationPageType.CollageTemplateSelector);
            });

            designLayout.SetAnimatedClickHandler(() =>
            {
                LogAnalytics("Design");
               Environment.NavigationService.NavigateTo(NavigationPageType.DesignCategoryTemplates);
            });

            freeLayout.SetAnimatedClickHandler(() =>
            {
                LogAnalytics("FreeCollage");
                FreeModeCollage();
            });
            photoLayout.SetAnimatedClickHandler(() =>
            {
                LogAnalytics("CollageFromPhotos");
                imageAquiringService.AquirePhotosFromMediaLibraryAsync();
            });
        }

        /// <summary>
        /// Reads VersionName from PackageManager for this app's own package with no flags. The
        /// localized prefix is concatenated directly, so any separating space has to come from the
        /// resource string.
        /// </summary>
        private string GetAppVersion()
        {
            Context context = Application.Context;
            PackageInfo packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            String version = AppEnvironment.Context.Resources.GetLocalizedString(Resource.String.General_Version) + packageInfo.VersionName;
            return version;
        }

        /// <summary>
        /// The setter passes the value to the owner's callback, which StartActivity uses to block
        /// Back while busy, and shows or hides this tab's spinner dialog on every assignment.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                _isLoaderShowing(_isBusy);
                _progress.ShowProgress(_isBusy);
            }
        }

        /// <summary>
        /// Chooses one of two states once, at construction. A subscriber sees the active-membership
        /// text and the upsell container is hidden. Anyone else sees the container, filled with a
        /// horizontal list of subscription upgrades, and tapping the whole container leads to the
        /// subscription page.
        /// </summary>
        private void SetSubscriptionUpgradeRecyclerView()
        {
            _recyclerViewContainer = View.FindViewById<LinearLayout>(Resource.Id.upgradePremiumMembershipRecyclerView);
            _upgradeSubscribedTextView = View.FindViewById<TextView>(Resource.Id.upgradePremiumMembershipActive);
            var recyclerView = View.FindViewById<RecyclerView>(Resource.Id.subscriptionItemRecyclerView);
            if (Environment.PurchaseHelper.IsSubscriptionActive)
            {
                _upgradeSubscribedTextView.Text = AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Upgrade_to_Phototastic_Premium_active_membership);
                _recyclerViewContainer.SetVisibility(false);
            }
            else
            {
                _recyclerViewContainer.SetVisibility(true);
                var subscriptionViewModel = new SubscriptionViewModel();

                LinearLayoutManager llmg = new LinearLayoutManager(Application.Context, LinearLayoutManager.Horizontal, false);
                recyclerView.SetLayoutManager(llmg);
                // Each list item calls LogAndNavigateToSubscriptionPage with its own origin value,
                // while taps on the container itself pass Undefined.
                var subscriberItemAdapter = new SubscriptionItemAdapter(
                    subscriptionViewModel.SubscriptionUpgrades, LogAndNavigateToSubscriptionPage);
                recyclerView.SetAdapter(subscriberItemAdapter);
                _recyclerViewContainer.SetAnimatedClickHandler(() =>
                {
                    LogAndNavigateToSubscriptionPage(PurchaseProductOriginPage.Undefined);
                });

                _upgradeSubscribedTextView.Text =
                    AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Upgrade_to_Phototastic_Premium);
            }
        }

        /// <summary>
        /// async void because it serves as a click callback. The network check comes first; a
        /// failure surfaces as NetworkNotAvailableException and shows the no-internet message. An
        /// already-subscribed user then gets an informational message instead of navigation.
        /// Otherwise the event is logged and the subscription page opens with the given origin.
        /// </summary>
        private async void LogAndNavigateToSubscriptionPage(PurchaseProductOriginPage sourcePage)
        {
            try
            {
                await Environment.NetworkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                if (Environment.PurchaseHelper.IsSubscriptionActive)
                {
                    await AppEnvironment.Current.UserMessageService.ShowMessage(AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Upgrade_to_Phototastic_Premium_Subscribed_message), AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.Upgrade_to_Phototastic_Premium_active_membership));
                    return;
                }
                LogAnalytics("Subscription");
                PurchaseProductPageArguments args = new PurchaseProductPageArguments(sourcePage);
                Environment.NavigationService.NavigateTo(NavigationPageType.SubscriptionPage, args);
            }
            catch (NetworkNotAvailableException)
            {
                await Environment.UserMessageService.ShowNoInternetAvailableMessage();
            }
        }

        /// <summary>
        /// Horizontal, non-reversed list with clip-to-padding turned off so items can scroll
        /// through the padding area; item taps go to CheckAndOpenTrendingDesign.
        /// </summary>
        private void SetTrendingDesignsRecyclerView()
        {
            _trendingDesignsRecyclerView = View.FindViewById<RecyclerView>(Resource.Id.TrendingDesignCategoryRecyclerView);
            _trendingDesignsHeader = View.FindViewById<TextView>(Resource.Id.TrendingDesignCategoryHeader);
            LinearLayoutManager walletItemLayoutManager = new LinearLayoutManager(Application.Context, LinearLayoutManager.Horizontal, false);
            _trendingDesignsRecyclerView.SetLayoutManager(walletItemLayoutManager);
            _trendingDesignsRecyclerView.SetClipToPadding(false);
            _trendingDesignPackAssetsAdapter = new TrendingDesignsAdapter(CheckAndOpenTrendingDesign);
            _trendingDesignsRecyclerView.SetAdapter(_trendingDesignPackAssetsAdapter);
        }

        /// <summary>
        /// Each check returns early, in this order. No view model means nothing happens. With a
        /// coupon applied, both collections are rebound from the view model and both lists refresh.
        /// A non-empty local trending list refreshes only the trending list, and a non-empty local
        /// new list refreshes only the new list. Otherwise LoadDesigns runs, but only if both view
        /// model collections are empty, and then both lists are rebound and refreshed. Example: on
        /// a resume where trending already holds items, only the trending list is refreshed.
        /// </summary>
        public async Task LoadDesignsData()
        {
            try
            {
                if (Environment.TrendingDesignViewModel is null)
                {
                    return;
                }

                 if (AppEnvironment.Current.IsCouponCodeApplied)
                {
                    _trendingDesigns = Environment.TrendingDesignViewModel.TrendingDesigns;
                    _newDesigns = Environment.TrendingDesignViewModel.NewDesigns;
                    UpdateTrendingView(_trendingDesignsRecyclerView);
                    UpdateNewDesignView(_newDesignsRecyclerView);
                    return;
                }

                if (_trendingDesigns != null && _trendingDesigns.Any())
                {
                    UpdateTrendingView(_trendingDesignsRecyclerView);
                    return;
                }

                if (_newDesigns != null && _newDesigns.Any())
                {
                    UpdateNewDesignView(_newDesignsRecyclerView);
                    return;
                }

                // LoadDesigns is skipped when the view model already has either list populated,
                // for example trending empty and new holding 5 items.
                if (Environment.TrendingDesignViewModel.TrendingDesigns.Any() == false &&
                    Environment.TrendingDesignViewModel.NewDesigns.Any() == false)
                {
                    await Environment.TrendingDesignViewModel.LoadDesigns();
                }

                _trendingDesigns = Environment.TrendingDesignViewModel.TrendingDesigns;
                _newDesigns = Environment.TrendingDesignViewModel.NewDesigns;
                UpdateNewDesignView(_newDesignsRecyclerView);
                UpdateTrendingView(_trendingDesignsRecyclerView);
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by LoadDesigns, is logged and swallowed, so
                // callers such as StartActivity.OnResume carry on.
                Dbg.BreakAndLog(ex, nameof(LoadDesignsData));
            }
        }

        /// <summary>
        /// An empty collection hides both the list and its header; otherwise both are shown and the
        /// adapter receives the collection. The parameter is only the list whose visibility
        /// changes, while the header and adapter come from fields.
        /// </summary>
        public void UpdateTrendingView(RecyclerView trendingDesignRecyclerView)
        {
            if (!_trendingDesigns.Any())
            {
                trendingDesignRecyclerView.SetVisibility(false);
                _trendingDesignsHeader.SetVisibility(false);
            }
            else
            {
                _trendingDesignsHeader?.SetVisibility(_trendingDesigns.Count > 0);
                trendingDesignRecyclerView.SetVisibility(_trendingDesigns.Count > 0);
                _trendingDesignPackAssetsAdapter?.UpdateData(_trendingDesigns);
            }
        }

        /// <summary>
        /// Premium-marked designs are not opened: the design id and pack name go into
        /// CommonAppEnvironment and the subscription page opens with HomePage as origin. Other
        /// designs resolve their pack name through the view model and load the collage state while
        /// the busy indicator is shown.
        /// </summary>
        private async void CheckAndOpenTrendingDesign(TrendingDesignAsset trendingDesign)
        {
            if (trendingDesign.ShowPremiumIcon())
            {
                PurchaseProductPageArguments args = new PurchaseProductPageArguments(PurchaseProductOriginPage.HomePage);
                SetDesignIdAndPackName(trendingDesign);
                Environment.NavigationService.NavigateTo(NavigationPageType.SubscriptionPage, args);
                return;
            }
            String packName = Environment.TrendingDesignViewModel.GetPackName(trendingDesign.PackName);
            IsBusy = true;
            await trendingDesign.LoadNewCollageState(packName);
            IsBusy = false;
        }

        private void SetNewDesignsRecyclerView()
        {
            _newDesignsRecyclerView = View.FindViewById<RecyclerView>(Resource.Id.NewDesignCategoryRecyclerView);
            _newDesignsHeader = View.FindViewById<TextView>(Resource.Id.NewDesignCategoryHeader);
            LinearLayoutManager walletItemLayoutManager = new LinearLayoutManager(Application.Context, LinearLayoutManager.Horizontal, false);
            _newDesignsRecyclerView.SetLayoutManager(walletItemLayoutManager);
            _newDesignsRecyclerView.SetClipToPadding(false);
            _designPackAssetsAdapter = new NewDesignsAdapter(CheckAndOpenDesign);
            _newDesignsRecyclerView.SetAdapter(_designPackAssetsAdapter);
        }

        /// <summary>
        /// Same visibility rules as UpdateTrendingView, applied to the new-designs header, list and
        /// adapter.
        /// </summary>
        public void UpdateNewDesignView(RecyclerView newDesignRecyclerView)
        {
            if (!_newDesigns.Any())
            {
                newDesignRecyclerView.SetVisibility(false);
                _newDesignsHeader.SetVisibility(false);
            }
            else
            {
                _newDesignsHeader?.SetVisibility(_newDesigns.Count > 0);
                newDesignRecyclerView.SetVisibility(_newDesigns.Count > 0);
                _designPackAssetsAdapter?.UpdateData(_newDesigns);
            }
        }

        /// <summary>
        /// Same flow as CheckAndOpenTrendingDesign, except that the pack name is resolved before
        /// the premium check and the subscription page origin is HomePageNewDesigns.
        /// </summary>
        private async void CheckAndOpenDesign(TrendingDesignAsset newDesignAsset)
        {
            String packName = GetPackName(newDesignAsset);
            if (newDesignAsset.ShowPremiumIcon())
            {
                PurchaseProductPageArguments args = new PurchaseProductPageArguments(PurchaseProductOriginPage.HomePageNewDesigns);
                SetDesignIdAndPackName(newDesignAsset);
                 Environment.NavigationService.NavigateTo(NavigationPageType.SubscriptionPage, args);
                 return;
             }

            IsBusy = true;
            await newDesignAsset.LoadNewCollageState(packName);
             IsBusy = false;
         }

        private string GetPackName(TrendingDesignAsset designAsset)
        {
            return Environment.TrendingDesignViewModel.GetPackName(designAsset.PackName);
        }

        /// <summary>
        /// Writes shared CommonAppEnvironment state, which is why both callers run it before
        /// calling NavigateTo.
        /// </summary>
        private void SetDesignIdAndPackName(TrendingDesignAsset designAsset)
         {
            CommonAppEnvironment.Current.DesignId = designAsset.Id;
             CommonAppEnvironment.Current.PackName = GetPackName(designAsset);
         }

         /// <summary>
         /// A template for zero photos is set and awaited first, so it is in place before the
         /// free-mode controller opens.
         /// </summary>
         private async void FreeModeCollage()
         {
            await SetCollageTemplateHelper.SetTemplateForNumberOfPhotos(0);
            Environment.NavigationService.NavigateTo(NavigationPageType.FreeModeCollageController);
         }

         /// <summary>
         /// Every button handler in this tab reports through here, as a ButtonClick event with the
         /// feature stored under the key "FeatureName".
         /// </summary>
         private void LogAnalytics(string feature)
         {
            Phototastic.Common.Environment.CommonAppEnvironment.Current.Analytics.LogEvent(Phototastic.Common.Environment.EventType.ButtonClick,"FeatureName",feature);
         }
    }
}
