/*
 * Base transform for anything placed on the canvas: center, rotation, scale vector, opacity and
 * size. X and Y are derived top-left coordinates, and resizing around the collage center moves the
 * position per axis.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	[ProtoInclude(101,typeof(OverlayState))]
	public class TransformableCanvasState
	{ 
		// Position in canvas
		[ProtoMember(1)]
		public float CenterX { get; set; }

		[ProtoMember(2)]
		public float CenterY { get; set; }

		[ProtoMember(3)]
		public float Rotation { get; set; }

		[ProtoMember(4)]
		public Vector2 Scale { get; set; }

		[ProtoMember(5)]
		public float Opacity { get; set; }

		[ProtoMember(6)]
		public float Width { get; set; }

		[ProtoMember(7)]
		public float Height { get; set; }

		/// <summary>
		/// Left edge from center and width: center 100 and width 40 give 80. Setting X to 80
		/// restores center 100, so Width must be set before X.
		/// </summary>
		public float X
		{
			get { return CenterX - Width / 2; }
			set { CenterX = value + Width / 2; }
		}

		public float Y
		{
			get { return CenterY - Height / 2; }
			set { CenterY = value + Height / 2; }
		}

		/// <summary>
		/// The center moves by each axis factor, but the overlay scales uniformly by their mean to
		/// keep its proportions; a scale of (2, 1) doubles CenterX and multiplies Scale by 1.5.
		/// </summary>
		public virtual void ResizeAroundCollageCenter(Vector2 scale)
		{
			Scale *= (scale.X + scale.Y) / 2.0f;
			CenterX *= scale.X;
			CenterY *= scale.Y;
		}

		/// <summary>
		/// A new object is fully opaque at unit scale; the remaining fields start at zero.
		/// </summary>
		public TransformableCanvasState()
		{
			Opacity = 1;
			Scale = new Vector2(1, 1);
		}
	}
}
