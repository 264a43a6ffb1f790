/*
 * Holds a tile's outline settings: stroke width and corner radius as ratios, the stroke brush and
 * an image-frame brush, all serialized by protobuf-net tag.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;

namespace Phototastic.Common.CollageModel.CollageState.ContainedShapeStates
{
	[ProtoContract]
	public class TileStrokeState
	{
		/// <summary>
		/// This ratio becomes a pixel stroke width through TileState.GetStrokeWidth.
		/// </summary>
		[ProtoMember(2)]
		public float StrokeWidthRatio { get; set; }

		[ProtoMember(3)]
		public IBrushProvider StrokeBrush { get; set; }

		[ProtoMember(4)]
		public float RadiusRatio { get; set; }

		[ProtoMember(5)]
		public SerializableBrushWithEffect ImageFrame { get; set; }
	}
}
