/*
 * Customizes a PivotView1's appearance from a list of strings, getting views through the getView
 * callback, which takes an int.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using JetBrains.Annotations;
using Galdaria.Common.Platform.Controls;

namespace PhototasticAndroid.Controls
{
    public interface IPivotViewCustomizer
    {
        void CustomizeAppearance([NotNull] PivotView1 view, [NotNull] List<string> data, Func<int, View> getView, float sizeMultiplier = 1, string assetTypeName = "");
    }
}
