/*
 * Loads Android typefaces from the APK's fonts asset folder by font family name and caches them
 * for the life of the process. The static constructor creates the one shared instance, which lists
 * the fonts folder a single time. GetTypeface maps a display family name to its Android file name
 * and returns a cached model if there is one. Otherwise it creates the typeface from the asset and
 * caches it. A model can also build a SkiaSharp typeface from the same asset file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using SkiaSharp;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Environment
{
    public class TypefaceManager
    {
        public static TypefaceManager Current { get; }

        /// <summary>
        /// This is a snapshot of the fonts folder taken at construction, so lookups must match an
        /// asset file name exactly.
        /// </summary>
        private readonly List<string> _installedAssetTypefaces;
        /// <summary>
        /// Keyed by the mapped Android file name, not by the name the caller passed in.
        /// </summary>
        private readonly Dictionary<string, TypeFaceModel> _cachedTypefaces = new Dictionary<string, TypeFaceModel>();

        static TypefaceManager()
        {
            Current = new TypefaceManager();
        }

        private TypefaceManager()
        {
            _installedAssetTypefaces = Application.Context.Assets.List("fonts").ToList();
        }


        public TypeFaceModel GetTypeface(string name)
        {
            // A name with no entry in the default family list is used unchanged as the file name.
            name = GetAndroidFontFamilyName(name);

            TypeFaceModel typeFaceModel = null; 

            if (_cachedTypefaces.ContainsKey(name))
            {
                return _cachedTypefaces[name];
            }

            try
            {
                Android.Graphics.Typeface tf = null;
                if (_installedAssetTypefaces.Contains(name))
                {
                    var fontFamilyFileName = "fonts/" + name;
                    tf = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, fontFamilyFileName);
                }
                
                // A name that is not in the fonts folder leaves tf null, so nothing is cached and
                // later calls check again.
                if (tf != null)
                {
                    typeFaceModel = new TypeFaceModel(tf, name);
                    _cachedTypefaces.Add(name, new TypeFaceModel(tf, name));
                }
            }
            catch (System.Exception e)
            {
                // A failure while loading is logged and the method returns null.
                Dbg.LogHandledException(e, nameof(GetTypeface));
            }

            return typeFaceModel;
        }

        private static string GetAndroidFontFamilyName(string name) 
        {
            // If several entries share the family name, the first match is used.
            var foundFont = Phototastic10.Common.Views.CollageCreation.MenuViewModels.DefaultAndroidFontFamilies
                .AllFonts.FirstOrDefault(f => f.FontFamilyName == name);
            if (foundFont != null)
            {
                name = foundFont.AndroidName;
            }
            return name;
        }

        public class TypeFaceModel
        {
            private readonly string _fileName;
            public Typeface Typeface { get; }

            public TypeFaceModel(Typeface typeface, string fileName)
            {
                Typeface = typeface;
                _fileName = fileName;
            }

            /// <summary>
            /// Each call opens the asset again, and the stream is disposed once
            /// SKTypeface.FromStream returns.
            /// </summary>
            public async Task<SKTypeface> GetSkTypeFace()
            {
                var fontFamilyFileName = "fonts/" + _fileName;
                using (var ss = Application.Context.GetSkAssetStream(fontFamilyFileName))
                    return SKTypeface.FromStream(ss);
            }
        }
    }

}
