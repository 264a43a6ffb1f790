/*
 * Font, alignment, spacing and stroke settings for a text overlay, serialized with protobuf;
 * GetDefault supplies the starting values.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	public class TextOptionsState
	{
		[ProtoMember(1)]
		public int FontWeight { get; set; } 
		[ProtoMember(2)]
		public TextAlignment TextAlignment { get; set; } 
		[ProtoMember(3)]
		public string FontFamilyName { get; set; } 
		[ProtoMember(4)]
		public double FontSize { get; set; } 
		[ProtoMember(5)]
		public float LineSpacingRatio { get; set; }
		[ProtoMember(6)]
		public float StrokeWidthRatio { get; set; }
		[ProtoMember(7)]
		public IBrushProvider StrokeBrush { get; set; }
		[ProtoMember(8)]
		public int LetterSpacing { get; set; } 

		/// <summary>
		/// Each call returns a new object: font size 130, weight 400, alignment with the Left,
		/// Right, Top and Bottom flags all set, line spacing ratio 0.2, stroke width ratio 0,
		/// letter spacing 0 and a white solid stroke brush. FontFamilyName is left null.
		/// </summary>
		public static TextOptionsState GetDefault()
		{
			return new TextOptionsState
			{
				FontSize = 130f,
				FontWeight = 400,
				TextAlignment = TextAlignment.Left | TextAlignment.Right | TextAlignment.Top | TextAlignment.Bottom,
				LineSpacingRatio = 0.2f,
				StrokeWidthRatio = 0f,
				LetterSpacing = 0,
				StrokeBrush = new SerializableSolidColorBrush(Galdaria.Common.Portable.Media.Color.White),
			};
		}
	}
}
