/*
 * Settable data holder for a product pack as listed on a server: identity, status, sort key,
 * version, asset types and price tier.
 */
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Phototastic.Common.AppProductDescriptionOnServer
{
    public class ServerProductPackDescription
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public ProductStatus ProductStatus { get; set; }

        public int OrderingKey { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<AssetType> AssetTypes { get; set; }
        public FortumoPriceType FortumoPrice { get; set; }

        public int MinAppVersion { get; set; }
        public int MaxAppVersion { get; set; }
    }
}
