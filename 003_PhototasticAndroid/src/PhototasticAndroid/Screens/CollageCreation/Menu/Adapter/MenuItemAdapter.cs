/*
 * Feeds menu bar buttons to a RecyclerView and tracks one selected item. Tapping an item scrolls
 * the list, runs that button's ClickAction and then the shared onClick callback. The list is then
 * redrawn so that only the selected item shows as selected. With defaultOpenFirstItem set, item 0
 * is opened automatically the first time a view holder is created.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using Galdaria.Common.Platform.Helpers;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
	public class MenuItemAdapter : RecyclerView.Adapter
	{
		private readonly RecyclerView _recyclerView;
		private readonly Action _onItemClick;
		/// <summary>
		/// -1 means nothing is selected yet; it also guards the automatic opening of the first
		/// item.
		/// </summary>
		private int _lastSelectedItemIndex = -1;
		private readonly bool _defaultOpenFirstItem;

		public List<MenuButtonModel> MenuButtons { get; set; }

		public MenuItemAdapter(List<MenuButtonModel> menuButtons, RecyclerView recyclerView, Action onClick, bool defaultOpenFirstItem)
		{
			_recyclerView = recyclerView;
			MenuButtons = menuButtons;
			_onItemClick = onClick;
			_defaultOpenFirstItem = defaultOpenFirstItem;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewHolder = holder as MenuItemHolder;
			viewHolder.Caption.Text = MenuButtons[position].Text;
			viewHolder.SetImage(MenuButtons[position].Icon);
			// Every bind recomputes the selected look, which is why Onclick redraws the whole
			// list.
			viewHolder.SetAlpha(_lastSelectedItemIndex == position);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LayoutMenubarButtonItem, parent, false);
			var viewHolder = new MenuItemHolder(itemView, Onclick);
			
			// Open first item in menu initially
			if (_defaultOpenFirstItem)
			{
				// This runs for every holder created, but the -1 check lets only the first one
				// open item 0, and only before the user has picked something.
				RunOnUiThread.Run(() => { if (_lastSelectedItemIndex == -1) Onclick(0); });
			}

			return viewHolder;
		}

		public override int ItemCount => MenuButtons.Count;

		private void Onclick(int position)
		{
			// Tapping the selected item again does nothing, so its action does not run twice.
			if (_lastSelectedItemIndex == position) return;
			_recyclerView.ScrollIfMoreItemsToShowFromSelectedItem(position);
			_lastSelectedItemIndex = position;
			MenuButtons[position]?.ClickAction?.Invoke();
			// Handles menu click close event
			_onItemClick();
			// Redraws all items so the old selection loses its selected look and the new one gains
			// it.
			NotifyDataSetChanged();
		}
	}
}
