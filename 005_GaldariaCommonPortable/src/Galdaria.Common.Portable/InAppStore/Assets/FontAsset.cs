/*
 * Font asset whose platform-specific names are derived from the family string on each read. Only
 * members tagged with ProtoMember are serialized, so Parameter is not stored.
 */
using System;
using System.Linq;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public class FontAsset : AssetModel
    {
		[ProtoMember(1)]
		public string DisplayName { get; set; }

		[ProtoMember(2)]
        public string FontFamilyName { get; set; }

		[ProtoMember(3)]
		private readonly string _svgName;

		public string AndroidName { get { return GetAndroidName(); } }
		/// <summary>
		/// Without an explicit SVG name, this takes the text after the last '#', so "a/b.ttf#B
		/// Sans" gives "B Sans"; with no '#' it returns the whole string.
		/// </summary>
		public string SvgName { get { return _svgName ?? (this.FontFamilyName.Contains("#") ? this.FontFamilyName.Split('#').Last() : this.FontFamilyName); } }

	    public string Parameter { get; set; }

		public FontAsset()
		{
		}

        public FontAsset(string fontFamilyName, string displayName, string svgName = null)
        {
            _svgName = svgName;
            DisplayName = displayName;
            FontFamilyName = fontFamilyName;
        }

        private string GetAndroidName()
        {
            // The windows format is the following:
            // ms-appx:///Assets/Fonts/Bree+Serif.ttf#Bree Serif

            // Need to extract the Bree+Serif.ttf from the full string.

            // Remove the path: 
            var lastSlashIx = FontFamilyName.LastIndexOf('/') + 1;
            // With no '/', LastIndexOf returns -1, so the start index becomes 0 and the whole
            // string is kept; "a/b.ttf#B" becomes "b.ttf" after the split below.
            var fileNameWithExtension = FontFamilyName.Substring(lastSlashIx, FontFamilyName.Length - lastSlashIx);

            // Remove the font name: 
            var assetPath = fileNameWithExtension.Split('#').FirstOrDefault() ?? fileNameWithExtension;

            return assetPath;
        }
    }
}
