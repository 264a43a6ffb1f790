/*
 * Protobuf contract for a store product: identity, status, asset types, localized names,
 * thumbnail, the supported app version range, visibility, download data, ordering, expiration,
 * price and background; members without a member number are left out of serialized data.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.StorageFiles;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    /// <summary>
    /// ProductDescription is registered under subtype tag 100, so an instance stored through this
    /// interface restores as that type.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(ProductDescriptionModel.ProductDescription))]
    public interface IProductDescription
    {
        [ProtoMember(1)]
        string ProductId { get; set; }

        [ProtoMember(2)]
        ProductStatus ProductStatus { get; set; }

        [ProtoMember(3)]
        List<AssetType> AssetTypes { get; set; }

        string Name { get; }

        [ProtoMember(4)]
        List<KeyValuePair<string, string>> NamePerCulture { get; set; }

        [ProtoMember(5)]
        string ProductThumbnailUrl { get; set; }

        //Version min de l'application pour laquelle ce produit est compatible
        [ProtoMember(6)]
        int MinAppVersion { get; set; }

        //Version max de l'application pour laquelle ce produit est compatible
        [ProtoMember(7)]
        int MaxAppVersion { get; set; }
        
        //Version du produit
        [ProtoMember(8)]
        int ProductVersion { get; set; }
        
        //Cache le produit de la liste des produits
        [ProtoMember(9)]
        bool IsHidden { get; set; }
        
        /// <summary>
        /// Member numbers jump from 9 to 12; each number is the stored identity of its property, so
        /// existing numbers must keep their values.
        /// </summary>
        [ProtoMember(12)]
        string ProductDownloadUrl { get; set; }

        [ProtoMember(13)]
        int OrderingKey { get; set; }

        /// <summary>
        /// Nullable, so a product may carry no expiration date at all.
        /// </summary>
        [ProtoMember(14)]
        DateTime? ExpirationDate { get; set; }

        [ProtoMember(15)]
        string FormattedPrice { get; set; }

        [ProtoMember(16)]
        string ProductBackgroundUrl { get; set; }

        /// <summary>
        /// IsInstallable, IsSubscribed and ProductFileName have no member number, so they are never
        /// written to or read from serialized data.
        /// </summary>
        bool IsInstallable { get; }

        bool IsSubscribed { get; set; }

        string ProductFileName { get; }
    }
}
