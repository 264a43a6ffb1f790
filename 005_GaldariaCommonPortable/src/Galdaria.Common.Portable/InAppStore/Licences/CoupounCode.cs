/*
 * Carries a coupon code string for DataContract and protobuf serialization, as protobuf field 2.
 */
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Licences
{
    [System.Runtime.Serialization.DataContract]
    [ProtoContract]
    public class CoupounCode
    {
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(2)]
        public string CouponCode { get; set; }
    }
}
