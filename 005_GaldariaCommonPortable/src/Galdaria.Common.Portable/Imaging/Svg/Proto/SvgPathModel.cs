/*
 * Holds one figure as an ordered, protobuf-serialized list of path parts with an optional Id.
 * Transform and RotatePoint forward to every part in list order. ApplyPath replays the parts onto
 * an IPathDefinition, mapping each part type to its figure call.
 */
using ProtoBuf;
using System.Linq;
using System.Collections.Generic;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;
using Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto
{
	[ProtoContract()]
	public class SvgPathModel
	{
		[ProtoMember(3)]
		public string Id { get; set; }

		[ProtoMember(4)]
		public List<IPathPart> PathParts { get; set; }

		public SvgPathModel()
		{
			PathParts = new List<IPathPart>();
		}

		/// <summary>
		/// True when the first part is a MoveTo, the last is a Close and every part between is a
		/// LineTo. For GetSquare's five parts, Skip(1).Take(3) checks the three lines. An empty
		/// list makes First throw.
		/// </summary>
		public bool IsAllLineSegments
		{
			get
			{
				return PathParts.First() is MoveTo
					&& PathParts.Skip(1).Take(PathParts.Count - 2).All(p => p is LineTo)
					&& PathParts.Last() is Close;
			}
		}

		public void Transform(ref Matrix matrix)
		{
			foreach (var pathPart in PathParts)
			{
				pathPart.Transform(ref matrix);
			}
		}

		public void ApplyPath(IPathDefinition pathDefinition)
		{
			foreach (var pathPart in PathParts)
			{
                // Each part is tested against every type, and parts matching none are skipped
                // without error. A Close calls EndFigure with true.
                MoveTo nextpathMoveTo = pathPart as MoveTo;
                if (nextpathMoveTo != null)
                {
					pathDefinition.BeginFigure(nextpathMoveTo.To.X, nextpathMoveTo.To.Y);
				}

                CubicBezier newBezier = pathPart as CubicBezier;
                if (newBezier != null)
                {
					pathDefinition.cubicTo(newBezier.P1.X, newBezier.P1.Y, newBezier.P2.X, newBezier.P2.Y, newBezier.P3.X, newBezier.P3.Y);
				}

                QuadraticBezier newQBezier = pathPart as QuadraticBezier;
                if (newQBezier != null)
                {
					pathDefinition.quadTo(newQBezier.P1.X, newQBezier.P1.Y, newQBezier.P2.X, newQBezier.P2.Y);
				}

                LineTo newLine = pathPart as LineTo;
                if (newLine != null)
                {
					pathDefinition.lineTo(newLine.To.X, newLine.To.Y);
				}

                Close newClose = pathPart as Close;
                if (newClose != null)
                {
					pathDefinition.EndFigure(true);
				}

                ArcTo newArc = pathPart as ArcTo;
                if (newArc != null)
                {
					// Passes Size, rotation, both flags and the end point, in that order.
					pathDefinition.arcTo(newArc.Size.X, newArc.Size.Y,newArc.XAxisRotation,newArc.IsLargeArc,newArc.IsCounterClockwise,newArc.Position.X,newArc.Position.Y);
				}
			}
		}

		public void RotatePoint(float angleInRad, PointF center)
		{
			PathParts.ForEach(p => p.Rotate(angleInRad, center));
		}
	}
}
