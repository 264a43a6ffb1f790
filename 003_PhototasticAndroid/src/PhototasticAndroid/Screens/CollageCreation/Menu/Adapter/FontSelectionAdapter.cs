/*
 * Lists font names, each shown in its own typeface, and tracks one selected row by index. Binding
 * applies the typeface and strips a trailing font-file extension from the shown name. It then
 * styles the row by comparing its position with the last tapped index. A tap invokes ItemClick
 * with the name-and-typeface pair, stores the index and rebinds every row so the old highlight
 * clears.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galdaria.Common.Portable.Helpers;
using PhototasticAndroid.Screens.CollageCreation.Menu.ViewHolder;
using System.Collections.Generic;
using Android.Graphics;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class FontSelectionAdapter : RecyclerView.Adapter
    {
        private readonly List<Tuple<string, Typeface>> _fonts;
        public event Action<Tuple<string, Typeface>> ItemClick;
        /// <summary>
        /// -1 means nothing is selected yet, so no row is highlighted before the first tap.
        /// </summary>
        private int _lastSelectedIndex = -1;
        private int _ttfOtfExtensionLength = 4;

        public FontSelectionAdapter(List<Tuple<string, Typeface>> fonts, Action<Tuple<string, Typeface>> itemClick)
        {
            _fonts = fonts;
            ItemClick = itemClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            var id = Resource.Layout.font_selection_adapter_item;
            itemView = LayoutInflater.From(parent.Context).Inflate(id, parent, false);
            var vh = new FontSelectionAdapterViewHolder(itemView, OnClick);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var model = _fonts[position];

            var vh = viewHolder as FontSelectionAdapterViewHolder;

            vh.FontItemTextView.SetTypeface(model.Item2, TypefaceStyle.Normal);
            vh.FontItemTextView.Text = GetFontNameWithoutType(model.Item1);
            vh.UpdateStyle(_lastSelectedIndex == position);
        }

        private string GetFontNameWithoutType(string fontName)
        {
            var ttf = ".ttf";
            var otf = ".otf";
            var lengthToRemove = 0;

            // If either extension appears anywhere in the lowercased name, the last four
            // characters are removed. For example, "Roboto.TTF" has length 10, so Remove(6, 4)
            // yields "Roboto". Otherwise zero characters are removed and the name is unchanged.
            if (fontName.ToLower().Contains(ttf) || fontName.ToLower().Contains(otf))
                lengthToRemove = _ttfOtfExtensionLength;

            var startIndex = fontName.Length - lengthToRemove;
            fontName = fontName.Remove(startIndex, lengthToRemove);

            return fontName;
        }

        public override int ItemCount => _fonts.Count;

        private void OnClick(AdapterClickEventArgs args)
        {
            try
            {
                // The listener runs before the index is stored and the list rebinds. An exception
                // from it or from indexing is logged, and the selection stays unchanged.
                if (_fonts[args.Position] != null)
                {
                    ItemClick?.Invoke(_fonts[args.Position]);
                    _lastSelectedIndex = args.Position;
                    NotifyDataSetChanged();
                }
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, "OnClick");
            }
        }
    }
}
