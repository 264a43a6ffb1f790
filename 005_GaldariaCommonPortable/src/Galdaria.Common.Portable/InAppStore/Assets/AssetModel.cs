/*
 * Defines the base asset record and its brush subtype, serialized polymorphically by protobuf.
 * Each ProtoInclude tag marks which derived class was stored, so these numbers must stay fixed for
 * saved data to load.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    [ProtoInclude(101, typeof(ImageAsset))]
    [ProtoInclude(103, typeof(TileMaskAsset))]
    [ProtoInclude(104, typeof(BrushProviderAsset))]
    [ProtoInclude(105, typeof(FontAsset))]
    [ProtoInclude(106, typeof(EffectAsset))]
    public class AssetModel
    {
		[ProtoMember(1)]
		public AssetType Type { get; set; }

		[ProtoMember(2)]
		public int Index { get; set; }

		[JsonIgnore]
		public AssetModel This { get { return this; } }
    }

	[ProtoContract]
	public class BrushProviderAsset : AssetModel
	{
		[ProtoMember(1)]
		public Brushes.IBrushProvider Content { get; set; }

		public BrushProviderAsset()
		{
		}

		public BrushProviderAsset(Brushes.IBrushProvider content) : this()
		{
			Content = content;

			// Type comes from the runtime class: solid brushes become Color, and linear or plain
			// gradients become Gradient. Any other brush throws.
			if (content == null)
				throw new ArgumentNullException(nameof(content));

			else if (content is Brushes.Color.SerializableSolidColorBrush)
			{
				Type = AssetType.Color;
			}
			else if (content is Brushes.Color.SerializableLinearGradientBrush || content is Brushes.Color.SerializableGradientBrush)
			{
				Type = AssetType.Gradient;
			}
			else
			{
				throw new ArgumentOutOfRangeException();
			}
		}
	}
}
