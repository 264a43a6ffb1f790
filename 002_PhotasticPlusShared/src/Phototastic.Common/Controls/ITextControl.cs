/*
 * Text overlay control with asynchronous Init and background-brush setup, plus a separate
 * synchronous update method for each text property.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Phototastic.Common.Controls
{
    public interface ITextControl : IOverlayControl
    {
        /// <summary>
        /// The nine-patch spec is optional and defaults to null.
        /// </summary>
        Task SetBackgroundBrush(IBrushProvider brush, NinePatchSpec ninePatch = null);
        Task Init();

        void UpdateText();
        void UpdateFontSize();
        void UpdateFontWeight();
        void UpdateTextAlignment();
        void UpdateForegroundBrush();
        void UpdateFontFamily();
        void UpdateIsInEditMode();
        void UpdateLineSpacingRatio();
        void UpdateStrokeWidthRatio();
        void UpdateStrokeBrush();
        void UpdateLetterSpacing();
    }
}
