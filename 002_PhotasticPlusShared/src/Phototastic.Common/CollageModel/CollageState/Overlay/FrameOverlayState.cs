/*
 * An overlay that draws a frame using one brush, which the factory wraps with fill settings and
 * stores as protobuf member 10.
 */
using ProtoBuf;
using Phototastic.Common.CollageControls;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;
using System;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	public class FrameOverlayState : OverlayState
	{ 
		[ProtoMember(10)]
		public SerializableBrushWithEffect FrameBrush { get; set; } 

		/// <summary>
		/// Parameterless constructor keeps the base defaults, so the shadow stays disabled and Id
		/// stays unset until deserialization supplies them.
		/// </summary>
		public FrameOverlayState()
		{
			
		}


		/// <summary>
		/// Null when the wrapped brush is not an SVG brush.
		/// </summary>
		public SvgBrushProvider SvgBrush => FrameBrush.Brush as SvgBrushProvider;

		/// <summary>
		/// Unlike the parameterless constructor, this replaces the disabled base shadow with an
		/// enabled default and assigns a fresh GUID Id.
		/// </summary>
		public FrameOverlayState(IBrushProvider brush, int zIndex = 0)
		{
			Scale = new Vector2(1f, 1f);
			FrameBrush = SerializableBrushWithEffectFactory.GetBrushWithFill(brush);

			Shadow = ShadowState.GetDefault();
			ZIndex = zIndex;
			Id = Guid.NewGuid().ToString();
		}
	}
}
