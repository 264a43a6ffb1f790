/*
 * Static shortcuts that read app resources through the process-wide Application.Context, so
 * callers need no Context of their own. Dimensions come back as whole pixels or converted to dp.
 * Name-based color lookups first resolve a resource id and then read the value through the id
 * overload.
 */
using Android.App;
using System;
using Android.Graphics;
using Java.Lang;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Helpers;
using Environment = System.Environment;

namespace PhototasticAndroid.Environment
{
    public class AndroidHelper
    {
        public static int GetDimensionPixelSize(int resourceId)
        {
            return Application.Context.Resources.GetDimensionPixelSize(resourceId);
        }

        public static float GetDimensionDp(int resourceId)
        {
            // Resources.GetDimension returns the size already scaled to pixels for the display, as
            // a float, so it is converted back to dp here.
            return DisplayUnitsHelper.PixelsToDp(Application.Context.Resources.GetDimension(resourceId));
        }

        public static string GetString(int resourceId)
        {
            return  Application.Context.Resources.GetString(resourceId);
        }

        public static Color GetColor(int resourceId)
        {
            return Application.Context.Resources.GetColor(resourceId);
        }

        public static int GetDrawableId(string name)
        {
            return Application.Context.GetDrawableByName(name);
        }

        public static int GetColorId(string name)
        {
            return Application.Context.GetColorByName(name);
        }

        public static Color GetColor(string name)
        {
            // Resolves the name to an id with GetColorByName, then reuses the GetColor(int)
            // overload above.
            return AndroidHelper.GetColor(Application.Context.GetColorByName(name));
        }
    }
}
