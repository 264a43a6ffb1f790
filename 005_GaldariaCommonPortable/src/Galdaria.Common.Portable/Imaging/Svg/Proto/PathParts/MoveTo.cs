/*
 * Holds the protobuf-serialized start point of a figure, which ApplyPath sends to BeginFigure.
 * Transform, Rotate and Points all act on that single point To.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts
{
	[ProtoContract()]
	public class MoveTo : IPathPart
	{
		[ProtoMember(1)]
		public PointF To { get; set; }

		public void Transform(ref Matrix matrix)
		{
			To = Vector2.TransformCoordinate(To, matrix);
		}


		public PointF[] Points
		{
			get
			{
				return new[] { To };
			}
			set
			{
				To = value[0];
			}
		}

		public void Rotate(float angleInRad, PointF center)
		{
			To = Trigonometry.RotatePoint(To, center, angleInRad);
		}
	}
}
