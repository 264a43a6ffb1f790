/*
 * Holds the serializable state of one collage tile: its bounds, shape outline, brush, border,
 * stroke, shadow, selection and lock flags, stored by protobuf-net member tag. X, Y, Width, Height
 * and Rotation forward to the ShapeBounds object, and the shape type goes through Shape, so both
 * objects must exist before these members are used. New tiles come from the sizing constructor or
 * GetDefault, and both run SetDefaults to create the nested states and a fresh Id. A deserialized
 * tile that stored no usable Id gets one afterwards.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Phototastic.Common.Constants;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;

namespace Phototastic.Common.CollageModel.CollageState.ContainedShapeStates
{
	/// <summary>
	/// Serialized data is matched by these tag numbers, so an existing tag must keep its number and
	/// meaning.
	/// </summary>
	[ProtoContract]
	public class TileState : IContainedShapeState, IHasShadowState
	{
		[ProtoMember(1)]
		public ShapeBounds ShapeBounds { get; set; }

		[ProtoMember(2)]
		public PanZoomRotateState PanZoomRotate { get; set; }

		[ProtoMember(3)]
		public int ZIndex { get; set; }

		[ProtoMember(5)]
		public IBrushProvider TileBrush { get; set; }

		[ProtoMember(6)]
		public TileStrokeState Outline { get; set; }

		[ProtoMember(7)]
		public TileShapeState Shape { get; set; }

		[ProtoMember(8)]
		public bool IsSelected { get; set; }

		[ProtoMember(9)]
		public long SelectedAt { get; set; }

		[ProtoMember(10)]
		public bool HasEffectApplied { get; set; }

		[ProtoMember(11)]
		public BorderState Border { get; set; }

		[ProtoMember(12)]
		public ShadowState Shadow { get; set; }

		/// <summary>
		/// This is either a prefefined or custom photo frame
		/// </summary>
		[ProtoMember(13)]
		public bool IsPredefined { get; set; }

		[ProtoMember(15)]
		public string Id { get; set; }

		[ProtoMember(17)]
		public string Name { get; set; }

		[ProtoMember(18)]
		public bool IsBrushLocked { get; set; }

		[ProtoMember(19)]
		public bool IsLocked { get; set; }

		[ProtoMember(20)]
		public float Opacity { get; set; }

		[ProtoMember(21)]
		public bool LockResize { get; set; }

		public SerializableSwitchableImageBrush SwitchableImageBrush => TileBrush as SerializableSwitchableImageBrush;

		/// <summary>
		/// A border width exists only for predefined frames that are not resize-locked; every other
		/// tile reports 0.
		/// </summary>
		public float GetBorder(float photoSizeFactor)
		{
			return IsPredefined && !LockResize
					   ? BorderAndStrokeCalculator.GetPhotoBorderWidth(photoSizeFactor, Border.BorderRatio)
					   : 0;
		}

		public float GetStrokeWidth(float photoSizeFactor) =>
				BorderAndStrokeCalculator.GetPhotoStrokeWidth(photoSizeFactor, Outline.StrokeWidthRatio);

		public bool HasImage => SwitchableImageBrush?.CurrentBrushProvider != null;

		public bool HasColorOrGradient => TileBrush.IsColorBrush();

		public bool HasContent => TileBrush != null;

		public TileShapeType PathType
		{
			get
			{
				return Shape.Type;
			}
			set
			{
				Shape.Type = value;
			}
		}

		public double SizeMetric => ShapeBounds.SizeMetric;

		public float X
		{
			get => ShapeBounds.X;
			set => ShapeBounds.X = value;
		}

		public float Y
		{
			get => ShapeBounds.Y;
			set => ShapeBounds.Y = value;
		}

		public float Rotation
		{
			get => ShapeBounds.Rotation;
			set => ShapeBounds.Rotation = value;
		}
		/// <summary>
		/// Scale is fixed at (1, 1); size changes go through Width, Height or Resize instead.
		/// </summary>
		public Vector2 Scale => new Vector2(1, 1);
		public float Width
		{
			get => ShapeBounds.Width;
			set => ShapeBounds.Width = value;
		}
		public float Height
		{
			get => ShapeBounds.Height;
			set => ShapeBounds.Height = value;
		}

		/// <summary>
		/// A stored center wins. Otherwise a polygon's centroid is scaled from point space into the
		/// bounds. For example, a centroid x of 50 with a largest point X of 200 and a bounds width
		/// of 100 gives 25. Any other shape type returns the middle of its bounds.
		/// </summary>
		public PointF GetCentroidIncludingBorder()
		{
			if (Shape.Center != null)
			{
				return Shape.Center.Value;
			}
			var shapeTemplateUtils = new PolygonUtils(Shape.Points.ToArray());

			var gridCalcWidth = Shape.Type == TileShapeType.Polygon ? shapeTemplateUtils.Points.Max(p => p.X) : ShapeBounds.Height;
			var gridCalcHeight = Shape.Type == TileShapeType.Polygon ? shapeTemplateUtils.Points.Max(p => p.Y) : ShapeBounds.Height;
			var point = Shape.Type == TileShapeType.Polygon ? shapeTemplateUtils.GetCentroid() : null;

			return (point != null ? new PointF(point.Value.X * ShapeBounds.Width / gridCalcWidth, point.Value.Y * ShapeBounds.Height / gridCalcHeight)
					: new PointF(ShapeBounds.Width / 2, ShapeBounds.Height / 2));
		}

		public float AspectRatio => Width / Height;

		public TileShapeType Type => Shape.Type;

		/// <summary>
		/// A square uses its bounds' right edge, while other shapes take the largest X among their
		/// points.
		/// </summary>
		public float MaxX => Shape.Type == TileShapeType.Square ? X + Width
					: Shape.Points.Max(x => x.X);

		public float MaxY => Shape.Type == TileShapeType.Square ? Y + Height
					: Shape.Points.Max(x => x.Y);

		public TileState() { }

		/// <summary>
		/// The size is logged to analytics before any state is built.
		/// </summary>
		public TileState(float x, float y, float width, float height)
		{
			CommonAppEnvironment.Current.Analytics.LogSize(SizeType.CreateTileState, (int)width,
					(int)height);
			// SetDefaults must run first, because it creates the Shape and ShapeBounds objects
			// that the next lines write into.
			SetDefaults();
			IsPredefined = true;
			Shape.Type = TileShapeType.Square;
			// These points are local to the tile: a rectangle from the origin to (width, height),
			// not offset by x and y.
			Shape.Points = new System.Collections.Generic.List<PointF>()
			{
				new PointF(0, 0),
				new PointF(width, 0),
				new PointF(width, height),
				new PointF(0, height),
			};
			ShapeBounds.X = x;
			ShapeBounds.Y = y;
			ShapeBounds.Width = width;
			ShapeBounds.Height = height;
		}

		/// <summary>
		/// The parameterless constructor leaves the nested states null, so callers that need a
		/// usable tile use this method instead.
		/// </summary>
		public static TileState GetDefault()
		{
			var tA = new TileState();
			tA.SetDefaults();
			return tA;
		}

		[OnDeserialized]
		public void OnDeserialized()
		{
			// Only a null, empty or whitespace Id is replaced, so an Id that was read from the
			// data is kept.
			if (string.IsNullOrWhiteSpace(Id)) Id = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Bounds and shape points are scaled together so they stay consistent. A resize-locked
		/// tile changes only when ignoreLockResize is true, and the resulting size is logged either
		/// way.
		/// </summary>
		public void Resize(float scaleX, float scaleY, bool ignoreLockResize)
		{
			if (!LockResize || ignoreLockResize)
			{
				ShapeBounds.Resize(scaleX, scaleY);
				Shape.Resize(scaleX, scaleY);
			}
			CommonAppEnvironment.Current.Analytics.LogSize(SizeType.ResizeTileState, (int)Width, (int)Height);
		}

		/// <summary>
		/// Gives a fresh tile a new Id, a border ratio of 0.3, a default-colored stroke, the
		/// default shadow and full opacity.
		/// </summary>
		private void SetDefaults()
		{
			Id = Guid.NewGuid().ToString();
			PanZoomRotate = new PanZoomRotateState();
			ShapeBounds = new ShapeBounds();
			Border = new BorderState()
			{
				BorderRatio = .3f
			};
			Outline = new TileStrokeState
			{
				StrokeBrush = new SerializableSolidColorBrush(ColorConstants.DefaultPhotoFrameColor),
				ImageFrame = SerializableBrushWithEffectFactory.GetBrushWithFill(null)
			};
			Shape = new TileShapeState();
			Shadow = ShadowState.GetDefault();
			Opacity = 1;
		}
	}
}
