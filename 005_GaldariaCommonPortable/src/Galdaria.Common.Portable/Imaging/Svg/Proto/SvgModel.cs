/*
 * Models a vector shape as a width, a height and a list of paths, serialized with protobuf.
 * Loading reads a file to bytes and deserializes them under a static async lock shared by all
 * callers. Geometry queries flatten or inspect the parts, and Transform and Rotate pass the matrix
 * or rotation down through each path to every part.
 */
using PCLStorage;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using Nito.AsyncEx;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.Imaging.Svg.Proto.PathParts;

namespace Galdaria.Common.Portable.Imaging.Svg.Proto
{
	[ProtoContract()]
	public class SvgModel : IEquatable<SvgModel>
	{
		[ProtoMember(1)]
		public float Width { get; set; }

		[ProtoMember(2)]
		public float Height { get; set; }
		[ProtoMember(3)]
		public List<SvgPathModel> Paths { get; set; }

		/// <summary>
		/// Takes the min and max of X and Y over all points: (2,3) and (10,7) give X 2, Y 3, width
		/// 8, height 4. An empty model makes Min throw.
		/// </summary>
		public RectangleF BoundingBox
		{
			get
			{
				var upperLeft = new RectangleF(Points.Min(p => p.X), Points.Min(p => p.Y), 0, 0);
				var width = Points.Max(p => p.X) - upperLeft.X;
				var height = Points.Max(p => p.Y) - upperLeft.Y;
				upperLeft.Width = width;
				upperLeft.Height = height;
				return upperLeft;
			}
		}

		/// <summary>
		/// Builds a fresh list on each call, so editing it leaves the model unchanged. An ArcTo
		/// contributes only its end point.
		/// </summary>
		public List<PointF> Points
		{
			get
			{
				return Paths.SelectMany(p => p.PathParts).SelectMany(p => p.Points).ToList();
			}
		}

		/// <summary>
		/// Needs exactly one path of MoveTo, three LineTo and Close, traced horizontal edge first.
		/// GetSquare's (0,0),(100,0),(100,100),(0,100) passes, but (0,0),(0,100),(100,100),(100,0)
		/// fails because the start X differs from the fourth point's X.
		/// </summary>
		public bool IsRectangle
		{
			get
			{
				if (Paths.Count != 1)
					return false;
				var path = Paths.First();
				if (path.PathParts.Count != 5)
					return false;

				var moveTo = path.PathParts.First() as MoveTo;
				var width = path.PathParts[1] as LineTo;
				var height = path.PathParts[2] as LineTo;
				var widtho = path.PathParts[3] as LineTo;
				if (moveTo == null || width == null || height == null || widtho == null)
					return false;
				var close = path.PathParts[4] as Close;
				if (close == null)
					return false;
				return (moveTo.To.X == widtho.To.X && moveTo.To.Y == width.To.Y && width.To.X == height.To.X
						&& height.To.Y == widtho.To.Y && moveTo.To.X == widtho.To.X);
			}
		}

		public bool IsAllLineSegments
		{
			get
			{
				return Paths.All(p => p.IsAllLineSegments);
			}
		}

		public static AsyncLock lockObject = new AsyncLock();

		public SvgModel()
		{
			Paths = new List<SvgPathModel>();
		}

		public static async Task<SvgModel> GetFromFile(string fileName)
		{
			var file = await FileSystem.Current.GetFileFromPathAsync(fileName).NoSyncBack();
			return await GetFromFile(file);
		}

		public static async Task<SvgModel> GetFromFile(IFile file)
		{
			var bytes = await file.ReadAllBytes().NoSyncBack();
			return await GetFromBytes(bytes);
		}

		public static async Task<SvgModel> GetFromBytes(byte[] bytes)
		{
			// Only deserialization runs under the lock; file reading happens before the lock is
			// taken.
			using (await lockObject.LockAsync())
			{
				return Protobuf.Deserialize<SvgModel>(bytes);
			}
		}

		public void SetDimensions(Size2F size)
		{
			Width = size.Width;
			Height = size.Height;
		}

		public void TranslateAndScale(Vector2 trans, Vector2 scale)
		{
			Matrix matrix;
			Matrix.AffineTransformation2D(scale.X, scale.Y, 0, ref trans, out matrix);

			Transform(ref matrix);
		}

		/// <summary>
		/// Width and Height use only the scale and translation components, so scale 2 with
		/// translation 10 turns Width 50 into 110.
		/// </summary>
		public void Transform(ref Matrix m)
		{
			Width = Width * m.ScaleVector.X + m.TranslationVector.X;
			Height = Height * m.ScaleVector.Y + m.TranslationVector.Y;

			foreach (var pathModel in Paths)
			{
				pathModel.Transform(ref m);
			}
		}

		/// <summary>
		/// Width and Height are left unchanged; only the points move.
		/// </summary>
		public void Rotate(float angleInRad,PointF center)
		{
			foreach (var pathModel in Paths)
			{
				pathModel.RotatePoint(angleInRad, center);
			}
		}

		/// <summary>
		/// Truncated sizes and the path count give a quick reject, but protobuf bytes decide
		/// equality. Widths 99.2 and 99.9 pass the first check and still differ.
		/// </summary>
		public bool Equals(SvgModel other)
		{
			bool result = false;
			if (other != null
				&& (int)Width == (int)other.Width && (int)Height == (int)other.Height
				&& Paths.Count == other.Paths.Count)
			{
                var ser1 = Protobuf.Serialize(this);
                var ser2 = Protobuf.Serialize(other);
				if (ser1.ArraysEqual(ser2))
					result = true;
			}
			return result;
		}

		public static SvgModel GetSquare()
		{
			var rect = new SvgModel
			{
				Width = 100,
				Height = 100,
				Paths = new List<SvgPathModel>()
				{
					new SvgPathModel
					{
						PathParts = new List<IPathPart>()
						{
							new MoveTo(){ To = new PointF(0,0) },
							new LineTo(){ To = new PointF(100,0) },
							new LineTo(){ To = new PointF(100,100) },
							new LineTo(){ To = new PointF(0,100) },
							new Close()
						}
					}
				}
			};
			return rect;
		}

		/// <summary>
		/// Width and Height are the largest X and Y, not the extent, so (10,10),(30,10),(30,20)
		/// gives 30 by 20. An empty list throws at points[0].
		/// </summary>
		public static SvgModel GetPolygon(List<PointF> points)
		{
			var parts = new List<IPathPart>() { new MoveTo() { To = new PointF(points[0].X, points[0].Y) } };
			for (int i = 1; i < points.Count; i++)
			{
				parts.Add(new LineTo() { To = new PointF(points[i].X, points[i].Y) });
			}
			parts.Add(new Close());
			return new SvgModel()
			{
				Width = points.Max(p => p.X),
				Height = points.Max(p => p.Y),
				Paths = new List<SvgPathModel>()
				{
					new SvgPathModel()
					{
						PathParts = parts
					}
				}
			};
		}
	}
}
