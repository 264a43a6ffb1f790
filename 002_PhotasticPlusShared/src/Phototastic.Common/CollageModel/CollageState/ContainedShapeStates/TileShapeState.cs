/*
 * The outline of a tile: a shape type with a point list, an SVG model and an optional center,
 * serialized with protobuf. Resize scales only the points and leaves SvgPath and Center as they
 * are.
 */
using System.Collections.Generic;
using ProtoBuf;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging.Svg.Proto;

namespace Phototastic.Common.CollageModel.CollageState.ContainedShapeStates
{
	[ProtoContract]
	public class TileShapeState
	{ 
		[ProtoMember(1)]
		public TileShapeType Type { get; set; } 
		[ProtoMember(2)]
		public List<PointF> Points { get; set; }
		[ProtoMember(3)]
		public SvgModel SvgPath { get; set; }
		[ProtoMember(4)]
		public PointF? Center { get; set; }
 
		public void Resize(float scaleX, float scaleY)
		{
			// Points must be non-null here, because Count is read on it; each point is rebuilt
			// with its coordinates multiplied by the per-axis factors.
			for (var i = 0; i < Points.Count; i++)
			{
				var point = Points[i];
				Points[i] = new PointF(point.X * scaleX, point.Y * scaleY);
			}
		}
	}
}
