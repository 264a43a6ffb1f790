/*
 * Disposable control that draws a brush through a list of effect models using stretch, scale and
 * translation; separate methods refresh effect values, the effects or the brush, Reset restores
 * it, Redraw repaints, and a serialized brush-with-effect model can be applied in one call.
 */
using System;
using System.Collections.Generic;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using Galdaria.Common.Portable.Imaging.Svg;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.Controls
{
    public interface IWin2DEffectsControl : IDisposable
    {
        IBrushProvider Brush { get; set; }
        List<IWin2DEffectModel> Effects { get; }
        BrushStretch Stretch { get; set; }
        Vector2 Scale { get; set; }
        Vector2 Translation { get; set; }

        void SetBrushModel(SerializableBrushWithEffect model);

        void Reset();

        void Redraw();

        void UpdateEffectsValues();

        void UpdateEffects();

        void UpdateBrush();
    }
}
