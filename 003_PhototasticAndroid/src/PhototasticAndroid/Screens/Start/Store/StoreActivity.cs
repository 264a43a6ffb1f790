/*
 * Shows the design collections. It loads the asset containers from the shared environment,
 * fetching them first when none are cached, and copies the non-null ones into AssetContainers. It
 * hands them to an AssetContainerView whose customizer gets each container's content from
 * GetSelectedContainerView. That content is a two-column staggered grid whose taps reach
 * OnItemSelected: premium designs open the purchase page, and other designs load into a new
 * collage. A pack name in the intent picks the container unfolded first, both on creation and when
 * a new intent reaches the running activity. IsBusy drives the progress animation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.FancyCollageSelection;
using PhototasticAndroid.Screens.FancyCollageSelection.Adapters;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using Phototastic.Common.ProductAssets;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.InAppStore.Implementation;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Screens.Start.Store
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class DesignsActivity : PhototasticActivityWithToolbar, ILoggable
    {
        /// <summary>
        /// This is the intent extra key for the name of the pack to unfold first.
        /// </summary>
        public static string DesignNotificationPackNameKey = "DesignNotificationPackNameKey";
        private LinearLayout _noInternetContainer;
        private ViewGroup _containerView;
        private LoadingProgressDialogAnimation _progress;
        public View View { get; }

        public ObservableCollection<IAssetContainer> AssetContainers { get; set; }
        private FancyDesignBitmapGridView _adapter;

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            DesignNotificationPackName = intent.GetStringExtra(DesignNotificationPackNameKey);

            // The running activity is reused for the new intent, so the old container view is
            // removed before the rebuild. Without the removal, AddAssetContainerView would insert
            // a second container view above the first.
            _containerView.RemoveAllViews();
            LoadAndSetAssetContainers();
        }

        /// <summary>
        /// The layout, the views and _progress are only set up after InitAppEnvironment completes.
        /// _progress must exist before IsBusy is first set, because the IsBusy setter uses it
        /// directly.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            await InitAppEnvironment();
            SetContentView(Resource.Layout.Design_main);

            DesignNotificationPackName = Intent.GetStringExtra(DesignNotificationPackNameKey);

            _progress = new LoadingProgressDialogAnimation(this, Resource.Drawable.AddIcon);

            _containerView = FindViewById<LinearLayout>(Resource.Id.editorViewContainer);
            _noInternetContainer = FindViewById<LinearLayout>(Resource.Id.noInternetContainer);

            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.Design_toolbar);
            Button retryButton = FindViewById<Button>(Resource.Id.retryButton);
            retryButton.Click -= (o, e) => RetryLoad();
            retryButton.Click += (o, e) => RetryLoad();

            // When a subscription becomes active, the current grid redraws, so each cell's premium
            // badge is bound again.
            PhototasticActivity.Environment.PurchaseHelper.PropertyChanged += (sender, args) =>
            {
                if (PhototasticActivity.Environment.PurchaseHelper.IsSubscriptionActive)
                {
                    _adapter?.NotifyDataSetChanged();
                }
            };

            SetupToolbar(toolbar, Resources.GetLocalizedString(Resource.String.StoreIconText_Text));

            LoadAndSetAssetContainers();
        }

        public bool IsBusy
        {
            get => _isBusy;
            // Every assignment also shows or hides the progress animation.
            set
            {
                _isBusy = value;
                _progress.ShowProgress(_isBusy);
            }
        }

        private bool _isBusy;
        private string DesignNotificationPackName;

        protected override void OnPause()
        {
            base.OnPause();
            SoftKeyboardHelper.HideSoftKeyboardForced(MessageBoxHelper.InputEditText);
        }

        protected override void OnResume() => base.OnResume();

        public override void OnBackPressed()
        {
            // While busy, the first back press only clears the busy state and hides the progress
            // animation, and the activity stays open.
            if (IsBusy)
            {
                IsBusy = false;
                return;
            }


            // When this activity is the task root, back launches the start screen in a new,
            // cleared task and finishes this activity with a fade. Otherwise the default back
            // handling applies.
            if (IsTaskRoot)
            {
                var intent = new Intent(this, typeof(StartActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.ClearTask);
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent); //to serve other apps stills in current task showing in recents screen
                Finish();
                OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.Design_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Resource.Id.menu_item_couponCode)
            {
                ShowEnterCouponCodeDialogAsync();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private async void ShowEnterCouponCodeDialogAsync()
        {
            try
            {
                // The dialog is only shown when the user message service is the Android
                // implementation. With any other service nothing happens, and the finally block
                // still clears IsBusy.
                if (Phototastic.Common.Environment.CommonAppEnvironment.Current.UserMessageService is PhototasticAndroid.Environment.UserMessagesService messagingService)
                {
                    var enterCouponCodeText = Resources.GetLocalizedString(Resource.String.Enter_Coupon_Code_Text);
                    var redeemText = Resources.GetLocalizedString(Resource.String.Redeem_Coupon_Code_Button_Text);
                    InputMessageBoxResult inputMessageBoxResult =
                        await messagingService.ShowInputDialog(enterCouponCodeText, false, redeemText);
                    if (inputMessageBoxResult.IsCancel)
                    {
                        return;
                    }

                    // Empty input shows a toast and returns without contacting the server.
                    if (string.IsNullOrEmpty(inputMessageBoxResult.InputText))
                    {
                        var pleaseEnterCouponCodeText = Resources.GetLocalizedString(Resource.String.Please_enter_Coupon_Code_Toast_Message);
                        Toast.MakeText(this, pleaseEnterCouponCodeText,
                            ToastLength.Short).Show();
                        return;
                    }

                    IsBusy = true;
                    var viewModel = new SendCouponCodeViewModel(PhototasticActivity.Environment.UserMessageService,
                        new NetworkAvailabilityChecker());
                    bool result = await viewModel.SendCouponCodeToServerAndRestoreProducts(inputMessageBoxResult.InputText);
                    // On success the coupon flag is set, the containers are reloaded with the true
                    // argument and the trending designs are reloaded. RetryLoad then restarts the
                    // activity so the new data is shown. On failure, or on any exception, the flag
                    // is cleared.
                    if (result)
                    {
                        PhototasticAndroid.Environment.AppEnvironment.Current.IsCouponCodeApplied = true;

                        await Phototastic.Common.Environment.CommonAppEnvironment.Current.FancyAssets
                            .LoadFancyContainers(true);
                        await Phototastic.Common.Environment.CommonAppEnvironment.Current.TrendingDesignViewModel.LoadDesigns();
                        RetryLoad();
                    }
                    else
                    {
                        PhototasticAndroid.Environment.AppEnvironment.Current.IsCouponCodeApplied = false;
                    }
                }
            }
            catch (Exception e)
            {
                Galdaria.Common.Portable.Helpers.Dbg.BreakAndLog(e);
                PhototasticAndroid.Environment.AppEnvironment.Current.IsCouponCodeApplied = false;
            }
            finally
            {
                // This runs on every exit, including the early returns for cancel and empty input,
                // so the progress animation is hidden afterwards.
                IsBusy = false;
            }
        }

        private void RetryLoad()
        {
            try
            {
                // When the check throws NetworkNotAvailableException, the empty catch leaves the
                // screen as it is, so the restart only happens when the check passes.
                Phototastic.Common.Environment.CommonAppEnvironment.Current.NetworkAvailabilityChecker.CheckNetworkAvailability();

                // The activity restarts itself with its own intent, which keeps the pack name
                // extra. Zero transitions on both sides keep the restart from being animated.
                Finish();
                OverridePendingTransition(0, 0);
                StartActivity(Intent);
                OverridePendingTransition(0, 0);
            }
            catch (NetworkNotAvailableException)
            {
            }
        }

        private async void LoadAndSetAssetContainers()
        {
            IsBusy = true;
            // Containers are fetched only when the shared list is empty; otherwise the ones
            // already loaded are reused.
            if (!PhototasticActivity.Environment.FancyAssets.AssetContainers.Any())
            {
                await PhototasticActivity.Environment.FancyAssets.LoadFancyContainers();
            }

            AssetContainers = new ObservableCollection<IAssetContainer>();
            ReplaceAssetContainers(PhototasticActivity.Environment.FancyAssets.AssetContainers);
            AddAssetContainerView(_containerView);
            IsBusy = false;
        }

        protected void ReplaceAssetContainers(IEnumerable<IAssetContainer> assetContainerViewModels)
        {
            AssetContainers.Clear();
            foreach (var assetContainerViewModel in assetContainerViewModels)
            {
                // Null entries are skipped. This matters in AddAssetContainerView, where
                // IndexOf(null) then returns -1 and the first container is used instead.
                if (assetContainerViewModel != null)
                {
                    var container = assetContainerViewModel;
                    AssetContainers.Add(container);
                }
            }
        }

        protected void AddAssetContainerView(ViewGroup view)
        {
            var layoutParams =
                new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, 0, 1f);
            var assetContainerView = new AssetContainerView(Android.App.Application.Context)
            {
                LayoutParameters = layoutParams
            };

            // Example: with containers A, B and C and a pack name of B, position 1 is unfolded. If
            // the name is missing or matches no container, FirstOrDefault gives null, IndexOf
            // returns -1 and position 0 is used.
            var positionToUnfold = AssetContainers.IndexOf(AssetContainers.Where(X => X.Name == DesignNotificationPackName).FirstOrDefault());
            if (positionToUnfold < 0)
            {
                positionToUnfold = 0;
            }
            var viewCustomizer = new Controls.AssetContainerViewCustomizer();
            // GetSelectedContainerView is passed as the callback that builds the content view for
            // a container position.
            viewCustomizer.CustomizeAppearance(assetContainerView,
                AssetContainers, GetSelectedContainerView, positionToUnfold, false);
            view.AddView(assetContainerView, 0, layoutParams);
        }

        protected View GetSelectedContainerView(int position)
        {
            try
            {
                // With no containers, the grid area is hidden, the no-internet panel is shown and
                // no view is returned.
                if (!AssetContainers.Any())
                {
                    _containerView.SetVisibility(false);
                    _noInternetContainer.SetVisibility(true);
                    return null;
                }

                _noInternetContainer.SetVisibility(false);
                // The as cast gives null for a container of another type. UpdateDate then throws
                // on that null, and the catch turns this, like any other failure, into a null
                // view.
                var dataSource = AssetContainers[position] as FancyAssetContainerViewModel;

                int padding = (int)Android.App.Application.Context.Resources.GetDimension(Resource.Dimension.assetContainerBorderPadding);
                // The grid has two columns and scrolls vertically. Padding comes from the
                // container border dimension on the top, right and bottom edges, with none on the
                // left.
                var layoutManager = new StaggeredGridLayoutManager(2, StaggeredGridLayoutManager.Vertical);
                var gridView = new RecyclerView(Android.App.Application.Context);
                gridView.SetLayoutManager(layoutManager);
                gridView.SetPadding(left: 0, top: padding, right: padding, bottom: padding);

                // Each call makes a new adapter and stores it in _adapter, so the subscription
                // listener in OnCreate only refreshes the grid built last.
                _adapter = new FancyDesignBitmapGridView(OnItemSelected);

                gridView.SetAdapter(_adapter);
                _adapter.UpdateDate(dataSource);
                return gridView;
            }
            catch
            {
                return null;
            }
        }

        private void OnItemSelected(View view, FancyAssetContainerViewModel assetContainerViewModel,
            DesignAsset designAsset)
        {
            // A premium design is not opened. Its pack name and design id are stored in the shared
            // environment, the choice is logged with the user's country, and the purchase page
            // opens with the Trending origin.
            if (designAsset.ShowPremiumIcon())
            {
                var purchaseBundleProductsData = new PurchaseProductPageArguments(Phototastic.Common.Environment.PurchaseProductOriginPage.Trending);

                var country = CommonAppEnvironment.Current.ApplicationServices.GetCountryName();
                CommonAppEnvironment.Current.PackName = assetContainerViewModel.Name;
                CommonAppEnvironment.Current.DesignId = designAsset.Id;
                CommonAppEnvironment.Current.Analytics.LogSubscriptionDesignDetails(country, designAsset.Id, assetContainerViewModel.Name);
                PhototasticActivity.Environment.NavigationService.NavigateTo(NavigationPageType.PurchaseProductPage,
                    purchaseBundleProductsData);
                return;
            }

            // A free design plays the click animation first, and its template is loaded only after
            // the animation.
            view.ExcuteAfterClickAnimation(()=> SelectTemplate(assetContainerViewModel, designAsset));
        }
      
        private async void SelectTemplate(FancyAssetContainerViewModel assetContainerViewModel, DesignAsset designAsset)
        {
            // IsBusy stays set for the whole load, so the progress animation covers it. A back
            // press during the load only hides the progress animation.
            IsBusy = true;
            await  designAsset.LoadNewCollageState(assetContainerViewModel.Name);
            IsBusy = false;
        }

        public void OnDestroy()
        {
        }
    }
}
