using System;
using Phototastic.Common.ProductAssets;

namespace Phototastic.Common.Android.Helpers
{
    /// <summary>
    /// Containers that hold no assets but stand as tabs beside the real asset containers:
    /// "Colors" opens the colour and gradient selection, "Gallery" runs an action (opens the gallery).
    /// Their ThumbnailUrl names the drawable shown on the tab.
    /// </summary>
    public static class FakeAssetContainerHelper
    {
        /// <summary>
        /// These must match drawable resource names, since ThumbnailUrl is read as a drawable name.
        /// </summary>
        private const string ColorSelectionIcon = "ic_palette_24px";
        private const string GalleryIcon = "ic_gallery";

        public static FakeAssetContainerViewModel AddFakeColorOption()
        {
            // The name comes from the application context, so no activity is needed to build the
            // tab.
            return new FakeAssetContainerViewModel
            {
                Name = global::Android.App.Application.Context.Resources.GetString(Resource.String.color_selection),
                ThumbnailUrl = ColorSelectionIcon
            };
        }

        public static FakeAssetContainerViewModel AddFakeGalleryOption(Action clickAction)
        {
            // clickAction is stored as given; a null action gives a tab with nothing to run.
            return new FakeAssetContainerViewModel
            {
                Name = global::Android.App.Application.Context.Resources.GetString(Resource.String.gallery),
                ThumbnailUrl = GalleryIcon,
                ClickAction = clickAction
            };
        }
    }
}
