/*
 * Asset naming an effect, with a separate display name.
 */
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public class EffectAsset : AssetModel
    {
		[ProtoMember(1)]
		public string DisplayName { get; set; }

		[ProtoMember(2)]
        public string EffectName { get; set; }
	}
}
