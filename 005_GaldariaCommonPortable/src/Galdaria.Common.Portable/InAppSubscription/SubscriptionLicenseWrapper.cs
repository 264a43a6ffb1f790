using System;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppSubscription
{
    /// <summary>
    /// The licence of a store subscription as the billing store reports it; kept in the proto store between runs
    /// (same contract as ProductLicenseDto).
    /// </summary>
    [ProtoContract]
    public class SubscriptionLicenseWrapper : IProductLicense
    {
        [ProtoMember(1)]
        public DateTimeOffset ExpirationDate { get; set; }

        [ProtoMember(2)]
        public bool IsActive { get; set; }

        [ProtoMember(3)]
        public bool IsConsumable { get; set; }

        [ProtoMember(4)]
        public string ProductId { get; set; }
    }
}
