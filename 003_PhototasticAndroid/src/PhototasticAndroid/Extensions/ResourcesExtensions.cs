/*
 * Reads a string resource and, when arguments are given, fills its format placeholders with them;
 * without arguments the text is returned untouched.
 */
using Android.Content.Res;

namespace PhototasticAndroid.Extensions
{
    public static class ResourcesExtensions
    {
        public static string GetLocalizedString(this Resources resources, int resourceId, string[] args = null)
        {
            return args == null ? resources.GetText(resourceId) : string.Format(resources.GetText(resourceId), args);
        }
    }
}
