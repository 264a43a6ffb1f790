/*
 * Adds handling of server-fetched assets and two fake containers to the container picker. When a
 * container is chosen, GetSelectedContainerView checks it in order. The fake gallery entry runs
 * its action and yields no view. The fake colour entry yields a colour and gradient picker built
 * from ColorAssetContainers. Any other container gets a new recycler listing its server assets.
 * Picking a server asset goes through CheckPurchaseAndApplySelectedAssetChange, which either
 * applies it through the subclass's OnSelectedAssetChanged or opens the premium purchase page and
 * closes the menu. Subclasses insert the fake entries with the Add helpers.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Android.Helpers;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Galdaria.Common.Portable.InAppStore.Assets;
using Android.App;
using Android.Content;
using Android.Widget;
using Java.Util.Functions;
using PhototasticAndroid.CustomViews;



namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base
{
    public abstract class ServerAssetContainerControlBase : AssetContainerControlBase
    {
        protected RecyclerView AssetRecyclerView;
        /// <summary>
        /// This is passed to every server asset adapter this control creates.
        /// </summary>
        protected AssetType AssetType;


                /// <summary>
                /// Tag thumbnails are always enabled for server-backed controls.
                /// </summary>
                protected ServerAssetContainerControlBase(CollageController collageController, AssetType assetType, int defaultSelectedAssetContainerPosition = 0)
                : base(collageController, defaultSelectedAssetContainerPosition,true)
        {
            AssetType = assetType;
        }

        protected override View GetSelectedContainerView(int position)
        {
            try
            {
                // An out-of-range position or any failure in the steps below is caught and yields
                // null, just like the gallery case.
                var assetContainer = (AssetContainers)[position];
                // The gallery is checked first because its entry has no content of its own; null
                // is returned once its action has run.
                if (CheckAndOpenGallery(assetContainer))
                {
                    return null;
                }

                if (CheckIsColorAssetView(assetContainer))
                {
                    return GetColorAssetsView();
                }

                // Any other container is cast with 'as', so a type other than
                // AssetContainerViewModel reaches the adapter as null.
                SetServerAssetsView(assetContainer as AssetContainerViewModel);

                return AssetRecyclerView;
            }
            catch (Exception)
            {
                return null;
            }

        }

        protected bool CheckAndOpenGallery(IAssetContainer assetContainer)
        {
            if (!(assetContainer is FakeAssetContainerViewModel assetContainerViewModel)) return false;

            // A fake entry is recognised by comparing its name with the localised gallery string.
            // A fake container with any other name falls through to the later checks.
            if (assetContainerViewModel.Name != Application.Context.Resources.GetString(Resource.String.gallery))
                return false;

            assetContainerViewModel.ClickAction?.Invoke();
            return true;
        }

        protected bool CheckIsColorAssetView(IAssetContainer assetContainer)
        {
            // The colour entry is likewise matched by name against the localised colour selection
            // string.
            return assetContainer is FakeAssetContainerViewModel assetContainerViewModel && assetContainerViewModel.Name == Application.Context.Resources.GetString(Resource.String.color_selection);
        }

        public virtual View GetColorAssetsView(int numberOfRows = 2)
        {
            // Colour choices go straight to OnSelectedAssetChanged, without the purchase check
            // that applies to server assets.
            var view = new ColorAndGradientView(ColorAssetContainers, OnSelectedAssetChanged, numberOfRows);
            return view.GetView();
        }

        void SetServerAssetsView(AssetContainerViewModel assetContainer)
        {
            // A new recycler is created on each selection and replaces the stored reference;
            // CheckPurchaseAndApplySelectedAssetChange later scrolls that reference.
            AssetRecyclerView = new RecyclerView(Application.Context);
            AssetRecyclerView.SetAssetRecyclerView();

            var assetAdapter = new ServerAssetAdapter(CheckPurchaseAndApplySelectedAssetChange, AssetType);
            assetAdapter.UpdateData(assetContainer);

            AssetRecyclerView.SetAdapter(assetAdapter);
        }
        protected abstract void OnSelectedAssetChanged(AssetModel assetModel);

        protected void CheckPurchaseAndApplySelectedAssetChange(AssetContainerViewModel assetContainerViewModel, int position)
        {
            // The container is recorded before the purchase check, so it changes even when the
            // purchase page opens instead.
            SelectedAssetContainer = assetContainerViewModel;
            AssetRecyclerView.ScrollIfMoreItemsToShowFromSelectedItem(position);

            // The lock is decided by the selected asset's index in the container's list. For
            // example, the third asset gives index 2, and an asset not in the list gives -1.
            var selectedAssetIndex = assetContainerViewModel.ServerAssets.IndexOf(assetContainerViewModel.SelectedAsset);
            // A pack bought in an old version is applied even when its index would be locked.
            if (CommonAppEnvironment.Current.PurchaseHelper.ShouldShowLockForAssets(selectedAssetIndex) == false || assetContainerViewModel.IsPurchasedInOldVersion)
            {
                OnSelectedAssetChanged(assetContainerViewModel.SelectedAsset);
            }
            else
            {
                var purchaseProductPageArguments = new PurchaseProductPageArguments(PurchaseProductOriginPage.AssetPack);
                CommonAppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.PurchasePremium, purchaseProductPageArguments);
                // The menu is closed so that it is not left open behind the purchase page.
                CollageController.Menu.CloseAnyOpenMenu();
            }
        }

        protected void AddFakeColorAssetContainers(int position, System.Collections.ObjectModel.ObservableCollection<IAssetContainer> assetContainers)
        {
            // The colour containers are kept for the colour picker, and the fake colour entry is
            // inserted at the given position, shifting later entries along.
            ColorAssetContainers = assetContainers;
            AssetContainers.Insert(position, FakeAssetContainerHelper.AddFakeColorOption());
        }

        protected void AddFakeCameraAssetContainers(int position, Action action)
        {
            // The fake gallery entry carries the given action, which CheckAndOpenGallery invokes
            // when the entry is chosen.
            AssetContainers.Insert(position, FakeAssetContainerHelper.AddFakeGalleryOption(action));
        }

        /// <summary>
        /// Request code under which the image picker returns one photo for the collage background (CollageController.HandlePhotoResult).
        /// </summary>
        public const int BackgroundImageRequestCode = 4;

        protected void OpenGalleryForBackground()
        {
            // The picker is started from the current activity, so its result returns to that
            // activity under BackgroundImageRequestCode.
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(Start.ImagePickerActivity));
            // This extra asks the picker for a single image.
            intent.PutExtra("RequestCode", ImageAquiringService.SingleImageRequestCode);
            activity.StartActivityForResult(intent, BackgroundImageRequestCode);
        }

        protected View GetColorViewWithSeekbar(System.Collections.ObjectModel.ObservableCollection<IAssetContainer> assetContainer, Phototastic.Common.Android.Controls.TextWithProgressCustomView seekbar, int numberOfRows = 2)
        {
            // This works like GetColorAssetsView but takes the containers as an argument and adds
            // the given seekbar; choices still go straight to OnSelectedAssetChanged.
            var view = new ColorAndGradientWithSeekBar(assetContainer, OnSelectedAssetChanged, seekbar, numberOfRows);
            return view.GetView();
        }
    }
}
