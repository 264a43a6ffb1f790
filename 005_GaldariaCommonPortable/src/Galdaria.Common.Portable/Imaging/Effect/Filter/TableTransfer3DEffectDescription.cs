/*
 * A protobuf-serializable filter effect description that holds only a file name and always reports
 * itself as on.
 */
using ProtoBuf;
using Galdaria.Imaging.Effect;

namespace Galdaria.Common.Portable.Imaging.Effect.Filter
{
    [ProtoContract]
    public class TableTransfer3DEffectDescription : FilterImageConsumerBase
    {
        /// <summary>
        /// Protobuf field tag 1; renumbering it breaks reading existing serialized data.
        /// </summary>
        [ProtoMember(1)]
        public string FileName { get; set; }

        public override string Name { get { return "Table3D"; } }

        public override bool IsOn { get { return true; } }

        public override void Reset()
        { /* Nothing to reset */ }
    }
}
