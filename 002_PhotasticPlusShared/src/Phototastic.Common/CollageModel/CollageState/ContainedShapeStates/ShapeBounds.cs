/*
 * A rectangle with rotation, serialized with protobuf, with derived aspect and size values and
 * per-axis scaling.
 */
using System;
using ProtoBuf;

namespace Phototastic.Common.CollageModel.CollageState.ContainedShapeStates
{
	[ProtoContract]
	public class ShapeBounds
	{
		[ProtoMember(1)]
		public float X { get; set; }
		[ProtoMember(2)]
		public float Y { get; set; }
		[ProtoMember(3)]
		public float Width { get; set; }
		[ProtoMember(4)]
		public float Height { get; set; }
		[ProtoMember(5)]
		public float Rotation { get; set; }

		public float Aspect => Width / Height;

		/// <summary>
		/// Equals the square of the shorter side: a 4×2 bound gives 8 × 0.5 = 4.
		/// </summary>
		public float SizeMetric => Width * Height * Math.Min(Aspect, 1 / Aspect);

		/// <summary>
		/// Position and size scale independently per axis; Rotation is left unchanged.
		/// </summary>
		public void Resize(float scaleX, float scaleY)
		{
			X *= scaleX;
			Y *= scaleY;
			Width *= scaleX;
			Height *= scaleY;
		}
	}
}
