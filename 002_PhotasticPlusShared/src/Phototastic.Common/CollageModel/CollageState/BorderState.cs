/*
 * Border ratios of a collage (vertical, horizontal and overall) stored as protobuf floats.
 */
using ProtoBuf;

namespace Phototastic.Common.CollageModel.CollageState
{
	[ProtoContract]
	public class BorderState
	{
		[ProtoMember(1)]
		public float VerticalBorderRatio { get; set; }
		[ProtoMember(2)]
		public float HorizontalBorderRatio { get; set; }
		[ProtoMember(3)]
		public float BorderRatio { get; set; }
	}
}
