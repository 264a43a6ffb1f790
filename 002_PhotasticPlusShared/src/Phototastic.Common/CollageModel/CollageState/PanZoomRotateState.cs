/*
 * Pan, zoom and integer rotation of content, serialized with protobuf. The constructor and Reset
 * both give unit scale, and Reset also zeroes pan and rotation.
 */
using ProtoBuf;

namespace Phototastic.Common.CollageModel.CollageState
{
	[ProtoContract]
	public class PanZoomRotateState
	{
		[ProtoMember(1)]
		public int Rotation { get; set; }
		[ProtoMember(2)]
		public float ScaleX { get; set; }
		[ProtoMember(3)]
		public float ScaleY { get; set; }
		[ProtoMember(4)]
		public float PanX { get; set; }
		[ProtoMember(5)]
		public float PanY { get; set; }

		public PanZoomRotateState()
		{
			ScaleX = ScaleY = 1;
		}

		public void Reset()
		{
			PanY = PanX = Rotation = 0;
			ScaleY = ScaleX = 1;
		}
	}
}
