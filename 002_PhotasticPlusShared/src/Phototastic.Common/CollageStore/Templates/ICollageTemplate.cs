/*
 * Template contract with a name, a base collage state and its variations; the protobuf-net tags
 * 101 and 102 let a serialized template be restored as either concrete template type.
 */
using System.Collections.Generic;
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
        CollageModel.CollageState.Collage.CollageState CollageState { get; }
        List<CollageModel.CollageState.Collage.CollageState> Variations { get; }
    }
}
