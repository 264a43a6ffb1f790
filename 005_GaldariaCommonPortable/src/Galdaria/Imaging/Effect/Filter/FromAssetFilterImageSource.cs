using System.IO;
using ProtoBuf;

using Galdaria.Common.Portable.InAppStore.Assets;

namespace Galdaria.Imaging.Effect.Filter
{
    /// <summary>
    /// A filter chain start that is the image of an installed asset (e.g. a texture or light leak).
    /// </summary>
    [ProtoContract]
    public class FromAssetFilterImageSource
        : IFilterImage, IFilterImageSource
    {
        [ProtoMember(1)]
        public ImageAsset Asset { get; set; }

        public string Name
        {
            // "leak.png" gives "leak"; a missing asset or path gives null.
            get { return Path.GetFileNameWithoutExtension(Asset?.FullSizePath); }
        }

        public bool IsOn
        {
            // An asset image is always applied, so Reset has nothing to undo.
            get { return true; }
        }

        public void Reset() { }
    }
}
