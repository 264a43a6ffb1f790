/*
 * Shadow settings implementing IShadow and serialized with protobuf. GetDefault returns an enabled
 * shadow with blur 0.6, opacity 0.2, offset 0.2, unit scale, direction −45 and the default shadow
 * color.
 */
using ProtoBuf;
using Phototastic.Common.CollageControls;
using Phototastic.Common.Constants;
using Galdaria.Common.Portable.Media;

namespace Phototastic.Common.CollageModel.CollageState
{
	[ProtoContract]
	public class ShadowState : IShadow
	{
		[ProtoMember(1)]
		public bool IsEnabled { get; set; } 
		[ProtoMember(2)]
		public float Opacity { get; set; } 
		[ProtoMember(3)]
		public float Direction { get; set; } 
		[ProtoMember(4)]
		public float Offset { get; set; } 
		[ProtoMember(5)]
		public float BlurRadius { get; set; } 
		[ProtoMember(6)]
		public Color Color { get; set; }
		[ProtoMember(7)]
		public float Scale { get; set; }
		  
		/// <summary>
		/// Each call builds a new instance, so OverlayState can switch its copy off without
		/// affecting others.
		/// </summary>
		public static ShadowState GetDefault()
		{
			return new ShadowState
			{
				BlurRadius = 0.6f,
				Opacity = 0.2f,
				Offset = 0.2f,
				Scale = 1.0f,
				Color = ColorConstants.DefaultShadowColor,
				Direction = -45f,
				IsEnabled = true,
			};
		}
	}
}
