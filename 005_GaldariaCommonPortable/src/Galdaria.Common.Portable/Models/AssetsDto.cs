/*
 * Groups a list of tags, each carrying its own images, under one asset type.
 */
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Galdaria.Common.Portable.Models
{
    public class AssetsDto
    {
        public AssetType AssetType { get; set; }

        public List<TagDto> Tags { get; set; }
    }
}
