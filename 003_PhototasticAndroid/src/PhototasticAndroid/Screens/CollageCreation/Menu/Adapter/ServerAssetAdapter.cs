/*
 * Displays a grid of downloadable image assets and reports taps on them. UpdateData replaces the
 * list with the ServerImageAsset entries of a container view model. OnClick records the tapped
 * asset as that model's SelectedAsset and raises ItemClick. Each view holder loads its thumbnail:
 * SVG files are downloaded, parsed and drawn on a Skia canvas, and other images go to the image
 * loader. A lock icon is shown for assets that need purchasing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Extensions;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Environment;
using Phototastic.Common.Menu.AssetMenu;
using Phototastic.Common.ProductAssets;
using PhototasticAndroid.Screens.CollageCreation.Dialogs;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using PhototasticAndroid.Screens.Start.Store.Adapters;
using PhototasticAndroid.Screens.Start.Store.ViewHolders;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
	public class ServerAssetAdapter : RecyclerView.Adapter
	{
		/// <summary>
		/// Holds only ServerImageAsset entries; assets of other types in the view model are skipped
		/// by UpdateData.
		/// </summary>
		private readonly ObservableCollection<ServerImageAsset> _assets = new ObservableCollection<ServerImageAsset>();
		private AssetContainerViewModel _assetContainerViewModel;
		/// <summary>
		/// -1 means no item is selected; it is not reset when UpdateData loads new data.
		/// </summary>
		private int _lastSelectedIndex = -1;

		public override int ItemCount => _assets.Count;
		private readonly AssetType _assetType;

		public event Action<AssetContainerViewModel, int> ItemClick;

		public ServerAssetAdapter(Action<AssetContainerViewModel, int> itemClick, AssetType assetType)
		{
			_assetType = assetType;
			ItemClick = itemClick;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ImageAssetRow, parent, false);
			return new ServerAssetAdapterViewHolder(itemView, OnClick);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
		{
			var serverImageAsset = _assets[position];
			if (!(viewHolder is ServerAssetAdapterViewHolder serverViewHolder)) return;
			serverViewHolder.SetSelected(_lastSelectedIndex == position);
			var url = serverImageAsset.ThumbnailUrl;
			// Only font assets are drawn with rounded corners.
			var roundedCorners = _assetType == AssetType.Font;
			serverViewHolder.LoadUrl(url, roundedCorners);
			// Shows the lock when the purchase helper requires one for this index, unless the
			// asset was bought in an older version.
			serverViewHolder.PremiumImageView.SetVisibility(CommonAppEnvironment.Current.PurchaseHelper.ShouldShowLockForAssets(serverImageAsset.Index) && !serverImageAsset.IsPurchasedInOldVersion);
		}

		/// <summary>
		/// If this runs before UpdateData has set the view model, the null access is caught and
		/// logged, and the selection is not changed.
		/// </summary>
		private void OnClick(AdapterClickEventArgs args)
		{
			try
			{
				_assetContainerViewModel.SelectedAsset = _assets[args.Position];
				ItemClick?.Invoke(_assetContainerViewModel, args.Position);
				_lastSelectedIndex = args.Position;
				NotifyDataSetChanged();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}
		}

		public void UpdateData(AssetContainerViewModel assetContainerViewModel)
		{
			try
			{
				_assetContainerViewModel = assetContainerViewModel;
				_assets.Clear();
				foreach (var asset in assetContainerViewModel.ServerAssets.OfType<ServerImageAsset>())
				{
					_assets.Add(asset);
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}

			// Refreshes the list even if copying failed part way, so it shows whatever was added.
			NotifyDataSetChanged();
		}
	}
	
	public class ServerAssetAdapterViewHolder : RecyclerView.ViewHolder, IDisposable
	{
		private readonly ImageView _imageView;
		public ImageView PremiumImageView { get; set; }
		private readonly SquareRelativeLayout _selector;
		private SkiaSharp.Views.Android.SKCanvasView _canvas;
		SkiaSharp.Extended.Svg.SKSvg _svg;
		/// <summary>
		/// URL of the latest LoadUrl call; a recycled holder can be rebound while a download is
		/// still pending.
		/// </summary>
		private string _currentUrl;

		public ServerAssetAdapterViewHolder(View itemView, Action<AdapterClickEventArgs> clickListener) : base(itemView)
		{
			_imageView = itemView.FindViewById<ImageView>(Resource.Id.ImageView);
			PremiumImageView = itemView.FindViewById<ImageView>(Resource.Id.premium_image);
			_selector = itemView.FindViewById<SquareRelativeLayout>(Resource.Id.selector);
			itemView.Click += (sender, e) => clickListener(new AdapterClickEventArgs { View = itemView, Position = AdapterPosition });
			_canvas = itemView.FindViewById<SkiaSharp.Views.Android.SKCanvasView>(Resource.Id.skiaImageView);
		}

		/// <summary>
		/// Async void, so a bind does not wait for the image. All failures, including a bad
		/// download or SVG parse, are logged with the URL.
		/// </summary>
		public async void LoadUrl(string url, bool roundedCorners)
		{
			try
			{
				_currentUrl = url;
				var isSvg = url.EndsWith(".svg");
				
				if (isSvg)
				{
					// Hides the bitmap view so an old image does not show through while the SVG
					// loads and is drawn.
					_imageView.Alpha = 0;
					using var client = new System.Net.Http.HttpClient();
					var svgText = await client.GetStringAsync(url);
					// Drops the result if the holder was rebound to another URL while the download
					// was running.
					if (_currentUrl != url) return;
					using var ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(svgText));
					var svg = new SkiaSharp.Extended.Svg.SKSvg();
					svg.Load(ms);
					_svg = svg;
				}
				else
				{
					_imageView.Alpha = 1;
					_svg = null;
					_canvas.PaintSurface -= Canvas_PaintSurface;
					if (roundedCorners)
					{
						ImageLoader.LoadRoundedServerAsset(url, _imageView);
					}
					else
					{
						ImageLoader.LoadServerAsset(url, _imageView);
					}
				}
				
				// Handle canvas visibility and painting
				_canvas.PaintSurface -= Canvas_PaintSurface;
				// The canvas draws only for SVGs, and the handler is removed first, so a reused
				// holder keeps at most one subscription.
				_canvas.SetWillNotDraw(!isSvg);
				
				if (isSvg)
				{
					_canvas.PaintSurface += Canvas_PaintSurface;
					_canvas.PostInvalidate();
				}
				
				// Adds the adapter position to the localized label, giving each selector its own
				// accessibility text.
				_selector.ContentDescription = string.Format(Android.App.Application.Context.Resources.GetText(Resource.String.ToggleImage)) + AdapterPosition;
			}
			catch (Exception ex)
			{
				CommonAppEnvironment.Current.Analytics.LogAssetLoadFail(url, ex);
			}
		}

		private void Canvas_PaintSurface(object sender, SkiaSharp.Views.Android.SKPaintSurfaceEventArgs e)
		{
			try
			{
				if (_svg == null)
				{
					return;
				}
				
				var info = e.Info;
				var surface = e.Surface;
				using var canvas = surface.Canvas;
				
				// Calculate scale
				var scale = Math.Min(
					info.Width / _svg.CanvasSize.Width,
					info.Height / _svg.CanvasSize.Height);

				canvas.Scale(scale);
				canvas.Clear();
				canvas.DrawPicture(_svg.Picture);
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}
		}

		public void SetSelected(bool isSelected)
		{
			_selector.SetSelectedRounded(isSelected);
		}
		
		/// <summary>
		/// Hides the base Dispose instead of overriding it, so this runs only when called through
		/// this type. It detaches the paint handler before releasing the canvas.
		/// </summary>
		public new void Dispose()
		{
			base.Dispose();
			if (_canvas != null)
			{
				_canvas.PaintSurface -= Canvas_PaintSurface;
				_canvas.Dispose();
				_canvas = null;
			}
		}
	}
}
