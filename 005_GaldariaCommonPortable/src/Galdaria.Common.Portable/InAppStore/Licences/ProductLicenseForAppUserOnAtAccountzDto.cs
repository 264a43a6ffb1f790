using System.Collections.Generic;
using ProtoBuf;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Licences
{
    /// <summary>
    /// Connects app users on the PC with the licenses that they got for there account on the mobile.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [ProtoContract]
    public class ProductLicenseForAppUserOnAtAccountDto : IProductLicenseForAppUserOnAtAccount
    {
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(1)]
        public ApplicationUserIdDto Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoMember(2)]
        public List<ProductLicenseDto> ProductLicenses { get; set; }

        /// <summary>
        /// Fields 1 and 2 use the same numbering as ProductLicenseForAppUserDto, so the Id and
        /// license data line up between the two contracts. The activation code fields take 3 and 4.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(3)]
        public string ActivationCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoMember(4)]
        public bool ActivationCodeUsed { get; set; }
    }
}
