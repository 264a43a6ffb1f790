/*
 * Turns effect models into a single chained SkiaSharp image filter, keeping only tint models. Each
 * tint filter takes the previous one as its input, so models A then B give B applied over A. With
 * no tint models the result is null. A null input means the filter works on the source image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.Android.Imaging;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using SkiaSharp;

namespace Galdaria.Common.Uap.Controls
{
    public class EffectControlModelValueToEffectValuesHelper
    {
        public static SKImageFilter GetSkImageFilter(List<IWin2DEffectModel> effectModels)
        {
            SKImageFilter result = null;
            foreach (var model in effectModels.Where(e=>e is TintEffectModel).ToList())
                result = GetSkImageFilter(model, result);

            return result;
        }

        private static SKImageFilter GetSkImageFilter(IWin2DEffectModel effectModel, SKImageFilter input)
        {
            if (effectModel is TintEffectModel tintModel)
                return SKImageFilter.CreateColorFilter(SkColorMatrixHelper.GetTintMatrix(tintModel.Color), input);

            // The public overload passes only tint models, so this throw is reached only through
            // other calls.
            throw new ArgumentOutOfRangeException("Not implemented: " + effectModel?.GetType()?.Name);
        }
    }
}
