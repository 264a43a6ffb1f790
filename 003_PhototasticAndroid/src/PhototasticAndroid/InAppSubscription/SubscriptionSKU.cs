/*
 * Protobuf-serializable purchase and expiration times; HasTrialPeriod is true whenever expiration
 * is not earlier than purchase, equal times included.
 */
using System;
using ProtoBuf;

namespace PhototasticAndroid.InAppSubscription
{
    [ProtoContract]
    public class SubscriptionSKU
    {
        [ProtoMember(1)]
        public DateTime PurchasedDateTime { get; set; }

        [ProtoMember(2)]
        public DateTime ExpirationDateTime { get; set; }

        public bool HasTrialPeriod => ExpirationDateTime >= PurchasedDateTime ? true : false;
    }
}
