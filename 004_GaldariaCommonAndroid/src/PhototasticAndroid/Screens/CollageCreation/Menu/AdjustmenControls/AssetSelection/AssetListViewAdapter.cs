/*
 * Feeds the server assets of an AssetContainerViewModel into a RecyclerView, one AssetModelView
 * per row, and passes tapped assets to the action given at construction. Binding first tries the
 * synchronous SetAsset, which only handles brush assets. Anything it leaves unset is loaded
 * asynchronously, and afterwards the row is notified so it rebinds. The item count is read live
 * from the observable collection on every call. Change animations are switched off in the
 * constructor, so those follow-up change notifications redraw without a cross-fade.
 */
using System;
using System.Collections.ObjectModel;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.ProductAssets;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Portable.InAppStore.Assets;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AssetSelection
{
    public class AssetListViewAdapter : RecyclerView.Adapter, ILoggable
    {
        private readonly RecyclerView _recyclerView;
        private readonly Action<AssetModel> _setAction;

        private AssetContainerViewModel AssetContainer { get; }

        private ObservableCollection<AssetModel> Assets => AssetContainer.ServerAssets;

        public override int ItemCount => Assets.Count;

        public AssetListViewAdapter(RecyclerView recyclerView, AssetContainerViewModel assetContainer, Action<AssetModel> setAction)
        {
            _setAction = setAction;
            _recyclerView = recyclerView;
            AssetContainer = assetContainer;

            ((SimpleItemAnimator)recyclerView.GetItemAnimator()).SupportsChangeAnimations = false;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ViewHolder vh = (ViewHolder)holder;
            var asset=Assets[position];
            var view = (AssetModelView)vh.ItemView;

            view.SetAsset(asset);
            // SetAsset leaves view.Asset null for anything but a brush asset, so a mismatch here
            // means the slower async load is needed.
            if (view.Asset != asset)
            {
                SetAssetAsyncVoid(asset, view, position);
            }
        }

        private async void SetAssetAsyncVoid(AssetModel asset, AssetModelView view, int position)
        {
            await view.SetAssetAsync(asset);
            // While the load was awaited the view may have been recycled to another row, so its
            // position is looked up again. For example, if it was bound at 3 and now sits at 8,
            // row 8 is refreshed and so is row 3.
            int currentPosition = _recyclerView.GetChildAdapterPosition(view);
            if (currentPosition != RecyclerView.NoPosition && currentPosition != position)
            {
                this.NotifyItemChanged(currentPosition);
            }
            this.NotifyItemChanged(position);
        }

        protected virtual void OnClick(object sender, EventArgs eventArgs)
        {
            var view = (View)sender;
            // The position is read from the view at click time rather than captured at bind time,
            // because holders are reused for different rows.
            int itemPosition = _recyclerView.GetChildAdapterPosition(view);
            var asset = Assets[itemPosition];

            _setAction(asset);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Cells take the opposite orientation to the list. A horizontal list gets vertical
            // cells, which AssetModelView.OnMeasure sizes from the parent's height and Aspect.
            var isHorizontal = ((LinearLayoutManager)_recyclerView.GetLayoutManager()).Orientation == AndroidX.RecyclerView.Widget.RecyclerView.Horizontal;
            int gapInPixels = Galdaria.Common.Platform.Helpers.DisplayUnitsHelper.DpToIntPixels(1.2f);
            var layout = new ViewGroup.MarginLayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);
            layout.SetMargins(0, 0, 0, 0);
            var assetView = new AssetModelView
            {
                Orientation = isHorizontal ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal,
                MarginInPixel = gapInPixels,
                LayoutParameters = layout
            };            
            // Removing the handler before adding it keeps it attached only once.
            assetView.Click -= OnClick;
            assetView.Click += OnClick;
            // New cells show a spinner until an asset is bound; both SetAsset and SetAssetAsync
            // hide it.
            assetView.ShowProgress(true);
            return new ViewHolder(assetView);
        }
    }
}
