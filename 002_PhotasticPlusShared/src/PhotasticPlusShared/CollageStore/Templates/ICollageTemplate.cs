using ProtoBuf;
using Phototastic.Common.CollageStore.Templates;

namespace Phototastic.Common.CollageStore.Templates
{
    [ProtoContract]
    [ProtoInclude(101, typeof(CollageStateTemplate))]
    [ProtoInclude(102, typeof(CollageTemplate))]
    public interface ICollageTemplate
    {
        string Name { get; }
    }
}
