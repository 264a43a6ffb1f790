/*
 * Describes a store product and is shared by ProductDescription and ProductDescriptionDto.
 * ProtoInclude tags 100 and 101 record which subtype was serialized with protobuf. Stored members
 * carry the id, status, asset types, names per culture, URLs, version bounds and ordering.
 * IsInstallable, ProductFileName and Name are derived from those members. The derived members and
 * IsSubscribed have no ProtoMember, so protobuf does not write them. DebugDisplay is also skipped
 * for JSON.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ProtoBuf;
using Newtonsoft.Json;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Galdaria.Common.Portable.InAppStore.ProductDescriptionModel
{
    [ProtoContract]
    [ProtoInclude(100, typeof(ProductDescription))]
    [ProtoInclude(101, typeof(ProductDescriptionDto))]
    public abstract class ProductDescriptionBase
    {
        [ProtoMember(1)]
        public string ProductId { get; set; }

        /// <summary>
        /// Activ, for Debug, Hidden (Beta not yet released), Removed from store, but installed
        /// </summary>
        [ProtoMember(2)]
        public ProductStatus ProductStatus { get; set; }

        /// <summary>
        /// Represented assets
        /// </summary>
        [ProtoMember(3)]
        public List<AssetType> AssetTypes { get; set; }

        /// <summary>
        /// Pairs of two-letter language code and name; the first pair is the fallback used by Name.
        /// </summary>
        [ProtoMember(4)]
        public List<KeyValuePair<string, string>> NamePerCulture { get; set; }

        [ProtoMember(6)]
        public string ProductThumbnailUrl { get; set; }

        [ProtoMember(7)]
        public int MinAppVersion { get; set; }

        [ProtoMember(8)]
        public int MaxAppVersion { get; set; }

        [ProtoMember(9)]
        public int ProductVersion { get; set; }

        [ProtoMember(10)]
        public bool IsHidden { get; set; }

        [ProtoMember(13)]
        public string ProductDownloadUrl { get; set; }

        /// <summary>
        /// 0 based
        /// </summary>
        [ProtoMember(14)]
        public int OrderingKey { get; set; }

        /// <summary>
        /// ProductBackgroundUrl used to show the Title Be Aware of the From ProductThumbnailUrl different name or case sensitive !
        /// </summary>
        [ProtoMember(15)]
        public string ProductBackgroundUrl { get; set; }

        /// <summary>
        /// A product is installable only when ProductDownloadUrl contains non-whitespace text.
        /// </summary>
        public bool IsInstallable => !string.IsNullOrWhiteSpace(ProductDownloadUrl);

        public bool IsSubscribed { get; set; }

        public string ProductFileName => IsInstallable ? ProductDownloadUrl.Substring(ProductDownloadUrl.LastIndexOf('/') + 1) : "";

        public string Name
        {
            get
            {
                // With no names at all, the getter returns an empty string instead of throwing.
                if(NamePerCulture == null || !NamePerCulture.Any())
                    return string.Empty;
                var nameForCurrentCulture = NamePerCulture.FirstOrDefault(t => t.Key == CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                // A missing culture match gives a default pair whose Key is null, so the first
                // stored name is used. For example, with ("en","Cats") only and culture "de", the
                // result is "Cats".
                return nameForCurrentCulture.Key.IsNullOrWhiteSpace() ? NamePerCulture[0].Value : nameForCurrentCulture.Value;
            }
            set
            {
                // Stored under the current culture's code but always written to index 0, replacing
                // whatever culture was there; the list is created first when null or empty.
                var newItem = new KeyValuePair<string, string>(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, value);
                if (NamePerCulture == null || !NamePerCulture.Any())
                {
                    NamePerCulture = new List<KeyValuePair<string, string>> { newItem };
                }
                NamePerCulture[0] = newItem;
            }
        }
        [JsonIgnore]
        public string DebugDisplay => $"{ProductId} {ProductStatus} {Name} Assets: {string.Join(",", AssetTypes ?? new List<AssetType>())}";
    }

    /// <summary>
    /// Concrete subtype with no extra members, serialized by protobuf as subtype 101 of the base.
    /// </summary>
    [ProtoContract]
    public class ProductDescriptionDto: ProductDescriptionBase
    {
    }
}
