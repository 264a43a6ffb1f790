/*
 * Shows an observable list of asset containers as recycler rows and highlights one of them as
 * selected. Each row shows a thumbnail, the container name and a selector. Fake containers take
 * their thumbnail from a drawable resource found by name; every other container loads it through
 * the store image loader. A row click passes the position to the caller's callback, stores it as
 * the selected index and rebinds every row, so the old highlight clears and the new one shows.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System.Collections.ObjectModel;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Extensions;


namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class AssetContainerAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This class reads the list by index when binding but never subscribes to its change
        /// events.
        /// </summary>
        public readonly ObservableCollection<IAssetContainer> _assetContainers;

        private readonly Action<int> _selectedContainerAction;
        private int _lastSelectedIndex;
        private bool _showTagThumbnail;

        public AssetContainerAdapter(ObservableCollection<IAssetContainer> assetContainers,
            Action<int> selectedContainerAction, int defaultSeLastSelectedIndex,bool showTagThumbnail)
        {
            _assetContainers = assetContainers;
            _selectedContainerAction = selectedContainerAction;
            // This is the initially highlighted row. An index outside the list highlights no row.
            _lastSelectedIndex = defaultSeLastSelectedIndex;
            _showTagThumbnail = showTagThumbnail;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.AssetContainerAdapterLayout, parent, false);

            var assetAdapterViewHolder = new AssetContainerAdapterViewHolder(itemView, OnClick);
            return assetAdapterViewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var assetModel = _assetContainers[position];
            var holder = viewHolder as AssetContainerAdapterViewHolder;

            if (holder == null)
                return;

            if (assetModel is FakeAssetContainerViewModel)
            {
                // The thumbnail string is used as a drawable name here, not as a URL.
                holder.ImageView.SetImageResource(GetImage(_assetContainers[position].ThumbnailUrl));
            }
            else
            {
                PhototasticAndroid.Screens.Start.Store.Adapters.ImageLoader.LoadServerTag(_assetContainers[position].ThumbnailUrl, holder.ImageView);
            }

            holder.TextView.Text = assetModel.Name;
            // The selector is visible only when the container has a thumbnail string and tag
            // thumbnails are enabled.
            holder.Selector.SetVisibility(_assetContainers[position].ThumbnailUrl != null && _showTagThumbnail);
            holder.SetStyle(_lastSelectedIndex == position);
        }              

        public override int ItemCount => _assetContainers.Count;

        private void OnClick(AdapterClickEventArgs args)
        {
            // The callback runs before the index is stored, so it is called while the previous row
            // is still the recorded selection.
            _selectedContainerAction?.Invoke(args.Position);
            _lastSelectedIndex = args.Position; 

             // This rebinds every row rather than just the two whose style changed.
             NotifyDataSetChanged();
        }      

        public int GetImage(string imageName)
        {
            if (imageName == null)
            {
                // Zero is also what GetIdentifier returns when no drawable has that name, so a
                // null name and an unknown name behave the same.
                return 0;
            }
            else
            {
                var resourceid = Android.App.Application.Context.Resources.GetIdentifier(imageName, "drawable", Android.App.Application.Context.PackageName);
                return resourceid;
            }
        }


    }
}
