/*
 * Links a user id with that user's list of product licenses for DataContract and protobuf
 * serialization, using protobuf tags 1 and 2.
 */
using System.Collections.Generic;
using ProtoBuf;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Licences
{
    /// <summary>
    /// Connects app users with the licenses that they got.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [ProtoContract]
    public class ProductLicenseForAppUserDto : IProductLicenseForAppUser
    {
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(1)]
        public ApplicationUserIdDto Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoMember(2)]
        public List<ProductLicenseDto> ProductLicenses { get; set; }
    }
}
