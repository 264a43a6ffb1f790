/*
 * Shows a container's server assets as tiles. SVG thumbnails are drawn from downloaded, parsed
 * vector data; other thumbnails load as images. Parsed SVG drawers are cached per position, so a
 * download starts only while that slot is empty. Downloads finish asynchronously and holders are
 * recycled, so each tile view's last bound position is tracked, and a finished SVG is drawn only
 * onto a view still bound to it. Taps set SelectedAsset, pass the position to ItemClick and rebind
 * the list to move the highlight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bravador.SvgForXaml;
using Phototastic.Common.Environment;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AssetSelection;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SelectAsset;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.SvgParser.Extensions;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class TileMaskAdapter : RecyclerView.Adapter
    {
        private static IUserMessages UserMessageService => CommonAppEnvironment.Current.UserMessageService;
        private static AppAnalytics Analytics => CommonAppEnvironment.Current.Analytics;

        private readonly AssetContainerViewModel _assetContainerViewModel;

        public event Action<AssetContainerViewModel, int> ItemClick;

        public override int ItemCount => _assets.Count;

        private int _lastSelectedIndex = -1;
        private readonly ObservableCollection<AssetModel> _assets = new ObservableCollection<AssetModel>();
        /// <summary>
        /// Parallel to _assets: slot i holds the parsed drawer for asset i, null until its download
        /// completes.
        /// </summary>
        private List<SvgModelCanvasDrawer> _svgDrawers = new List<SvgModelCanvasDrawer>();
        /// <summary>
        /// Maps each tile view to the position it was last bound to, so a late download never draws
        /// onto a view reused for another asset.
        /// </summary>
        private readonly Dictionary<AssetModelView, int> _boundPositions = new Dictionary<AssetModelView, int>();

        public TileMaskAdapter(Action<AssetContainerViewModel, int> itemClick,
            AssetContainerViewModel assetContainerViewModel)
        {
            _assetContainerViewModel = assetContainerViewModel;
            ItemClick = itemClick;

            _assets.AddRange(assetContainerViewModel.ServerAssets);

            // create a list with one null per item.
            _svgDrawers.AddRange(Enumerable.Repeat<SvgModelCanvasDrawer>(null, _assets.Count));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var id = Resource.Layout.tile_mask_adapter_layout;
            var itemView = LayoutInflater.From(parent.Context).Inflate(id, parent, false);
            var vh = new TileMaskAdapterViewHolder(itemView, OnClick);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var vh = viewHolder as TileMaskAdapterViewHolder;

            var serverAsset = _assets[position] as ServerImageAsset;

            try
            {
                var url = serverAsset.ThumbnailUrl;

                // The tile view is created once and kept inside the item view, so a recycled
                // holder reuses it instead of adding another.
                var assetModelView = ((ViewGroup)vh.ItemView).GetChildren().
                    FirstOrDefault(x => x is AssetModelView) as AssetModelView;

                if (assetModelView == null)
                {
                    assetModelView = new AssetModelView
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                            ViewGroup.LayoutParams.MatchParent)
                    };
                    assetModelView.ShowProgress(true);
                    ((ViewGroup)vh.ItemView).AddView(assetModelView);
                }

                // A later rebind of this view overwrites the entry, which makes any still-running
                // download for the old position skip drawing.
                _boundPositions[assetModelView] = position;

                if (url != null)
                {
                    if (url.EndsWith(".svg"))
                    {
                        var drawer = _svgDrawers[position];

                        if (drawer != null)
                        {
                            SetSvgDrawer(assetModelView, drawer);
                        }
                        else
                        {
                            DownloadSvgAndDraw(url, assetModelView, position);
                        }
                    }
                    else
                    {
                        // Clearing the drawer stops a recycled view from still showing a previous
                        // SVG behind the loaded image.
                        assetModelView.CanvasDrawer = null;
                        assetModelView.PostInvalidate();
                        assetModelView.LoadImage(serverAsset.ThumbnailUrl);
                    }
                }
            }
            catch (Exception e)
            {
                Analytics.LogHandledException(e, "OnBindViewHolder");
            }

            vh.SetStyle(_lastSelectedIndex == position);

            // The lock badge shows when the purchase helper asks for a lock on this asset index,
            // unless IsPurchasedInOldVersion is set.
            vh.PremiumImageView.SetVisibility(CommonAppEnvironment.Current.PurchaseHelper.ShouldShowLockForAssets(serverAsset.Index) && !serverAsset.IsPurchasedInOldVersion);
        }

        /// <summary>
        /// Being async void, this returns no task to await, so every failure is handled inside.
        /// Fetching and parsing run off the UI thread; the cache write, view check and notify run
        /// back on it.
        /// </summary>
        private async void DownloadSvgAndDraw(string url, AssetModelView view, int position)
        {
            try
            {
                NetworkAvailabilityChecker.CheckNetworkAvailability();

                var svgModel = await DownloadString(url).NoSyncBack();

                var svgDrawer = new SvgModelCanvasDrawer(svgModel);

                RunOnUiThread.Run(() =>
                {
                    _svgDrawers[position] = svgDrawer;
                    // NotifyItemChanged rebinds the position afterwards, which picks up the cached
                    // drawer even if the view was reused in the meantime.
                    if (_boundPositions.TryGetValue(view, out var boundPosition) && boundPosition == position)
                    {
                        SetSvgDrawer(view, svgDrawer);
                    }
                    NotifyItemChanged(position);
                });
            }
            catch (NetworkNotAvailableException)
            {
                // No connection shows the dedicated no-internet message rather than the generic
                // error dialog.
                await  CommonAppEnvironment.Current.UserMessageService.ShowNoInternetAvailableMessage();
            }
            catch (Exception ex)
            {
                RunOnUiThread.Run(() =>
                {
                    Analytics.LogHandledException(ex, "DownloadSvgAndDraw");

                    UserMessageService.ShowException(ex, "Sorry, but an error occurred :(");
                });
            }
        }

        private void SetSvgDrawer(AssetModelView view, SvgModelCanvasDrawer svgDrawer)
        {
            view.ShowProgress(false);
            view.CanvasDrawer = svgDrawer;
            view.PostInvalidate();
        }

        /// <summary>
        /// Fetches the SVG text with an HttpClient disposed after the call, parses it and converts
        /// it to the SvgModel that SvgModelCanvasDrawer takes.
        /// </summary>
        private static async Task<SvgModel> DownloadString(string url)
        {
            using (var client = new HttpClient())
            {
                var svgText = await client.GetStringAsync(url).NoSyncBack();

                var doc = SvgDocument.Parse(svgText);

                return doc.ConvertToSimpleSvgModel();
            }
        }


        private void OnClick(AdapterClickEventArgs args)
        {
            // Setting the selection before ItemClick lets the listener see the tapped asset; the
            // full rebind then moves the highlight.
            _assetContainerViewModel.SelectedAsset = _assets[args.Position];
            ItemClick?.Invoke(_assetContainerViewModel, args.Position);
            _lastSelectedIndex = args.Position;
            NotifyDataSetChanged();
        }
    }
}
