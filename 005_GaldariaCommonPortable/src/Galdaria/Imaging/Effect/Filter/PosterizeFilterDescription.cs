/*
 * Describes a posterize step by the number of values it keeps, where 0 means off. A new instance
 * starts off, but Reset sets ValueCount to DefaultValue, initially 8, which turns it on.
 * DefaultValue has no ProtoMember, so it is not serialized.
 */
using ProtoBuf;


using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class PosterizeFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public int ValueCount { get; set; }

        public override string Name
        {
            get { return AppResources.Posterize; }
        }

        public override bool IsOn
        {
            get { return ValueCount != 0; }
        }

        public override void Reset ()
        {
            ValueCount = DefaultValue;
        }

        public int DefaultValue { get; set; } = 8;
    }
}
