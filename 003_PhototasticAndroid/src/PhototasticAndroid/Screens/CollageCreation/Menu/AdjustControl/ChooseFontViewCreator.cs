/*
 * Turns the font assets of one asset container into a scrollable list of font choices. Each
 * FontAsset's AndroidName is resolved through the shared TypefaceManager. The resolved name and
 * typeface pairs feed a FontSelectionAdapter inside a RecyclerView, which reports taps through the
 * supplied callback.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhototasticAndroid.Environment;
using Skia;
using System;
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Extensions;
using Phototastic.Common.Android.Extensions;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class ChooseFontViewCreator
    {
        private readonly AssetContainer _assetContainer;
        private readonly Action<Tuple<string, Typeface>> _itemClick;

        private TypefaceManager TypefaceManager => TypefaceManager.Current;

        public ChooseFontViewCreator(AssetContainer assetContainer, Action<Tuple<string, Typeface>> itemClick)
        {
            _itemClick = itemClick;
            _assetContainer = assetContainer;
        }

        public Android.Views.View GetView()
        {
            // A font whose name the TypefaceManager cannot resolve is skipped rather than added
            // with a null typeface, so the list keeps asset order but holds only fonts that can be
            // drawn.
            var model = new List<Tuple<string, Typeface>>();
            foreach (var f in _assetContainer.Assets.OfType<FontAsset>())
            {
                var m = f.AndroidName;
                var typeFaceModel = TypefaceManager.GetTypeface(m);
                if (typeFaceModel != null) model.Add(new Tuple<string, Typeface>(m, typeFaceModel.Typeface));
            }

            // A container with no resolvable font yields null instead of an empty RecyclerView, so
            // callers must handle a null view.
            if (model.Count == 0)
                return null;

            var adapter = new FontSelectionAdapter(model, _itemClick);
            RecyclerView RecyclerView = new RecyclerView(Application.Context);
            RecyclerView.SetTextFontRecyclerView();
            RecyclerView.SetAdapter(adapter);

            return RecyclerView;
        }
    }
}
