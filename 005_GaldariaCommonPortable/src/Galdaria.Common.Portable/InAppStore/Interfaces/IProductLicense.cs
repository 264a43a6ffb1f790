/*
 * Serializable license for one product: identifier, expiration, active flag and consumable flag,
 * with protobuf member numbers fixing their stored identity.
 */
using ProtoBuf;

using System;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    [ProtoContract]
    public interface IProductLicense
    {
        [ProtoMember(1)]
        DateTimeOffset ExpirationDate { get; }

        [ProtoMember(2)]
        bool IsActive { get; set; }

        [ProtoMember(3)]
        bool IsConsumable { get; }

        [ProtoMember(4)]
        string ProductId { get; }
    }
}
