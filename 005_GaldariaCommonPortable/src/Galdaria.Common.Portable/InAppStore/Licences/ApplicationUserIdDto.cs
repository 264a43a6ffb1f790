/*
 * Wraps a user id string for serialization, stored as protobuf field 1.
 */
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Licences
{
    [ProtoContract]
    public class ApplicationUserIdDto
    {
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(1)]
        public string UserId { get; set; }
    }
}
