/*
 * License record for one product, serialized with both DataContract and protobuf. ProtoMember tags
 * 1 to 4 identify fields on the wire, so changing a tag stops existing data from reading back into
 * the right property.
 */
using System;
using ProtoBuf;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Licences
{
    /// <summary>
    /// Authorizes the use of a product.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [ProtoContract]
    public class ProductLicenseDto : IProductLicense
    {
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(1)]
        public DateTimeOffset ExpirationDate { get; set; }

        /// <summary>
        /// When several licenses share a ProductId, MergeLicenseManagerService keeps the active
        /// one.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(2)]
        public bool IsActive { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoMember(3)]
        public bool IsConsumable { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoMember(4)]
        public string ProductId { get; set; }
    }
}
