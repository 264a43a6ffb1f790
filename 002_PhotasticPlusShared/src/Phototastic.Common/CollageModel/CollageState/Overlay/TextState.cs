/*
 * Text overlay state: the text, foreground and background brushes, an edit-mode flag, font options
 * and a nine-patch spec. GetDefault builds a new overlay with a fresh Id, the resource placeholder
 * as its text, a black foreground, default text options and an enabled default shadow.
 */
using ProtoBuf;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.InAppStore.Assets;
using System;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	public class TextState : OverlayState
	{
		/// <summary>
		/// Read from resources when the type is initialized; it is a writable static field, and
		/// IsDefaultText compares against its current value.
		/// </summary>
		public static string DefaultText = Phototastic.Common.Resources.AppResources.EnterTextPlaceholder;

		[ProtoMember(1)]
		public IBrushProvider ForegroundBrush { get; set; } 
		[ProtoMember(2)]
		public SerializableBrushWithEffect BackgroundBrush { get; set; }
		[ProtoMember(4)]
		public string Text { get; set; } 
		[ProtoMember(6)]
		public bool IsInEditMode { get; set; } 
		[ProtoMember(7)]
		public TextOptionsState TextOptions { get; set; } 
		[ProtoMember(10)]
		public NinePatchSpec NinePatch { get; set; }

		/// <summary>
		/// Plain string equality is ordinal, so text that differs from the placeholder only in case
		/// counts as changed.
		/// </summary>
		public bool IsDefaultText => Text == DefaultText;

		public static TextState GetDefault()
		{
			return new TextState
			{
				Id = Guid.NewGuid().ToString(),
				Opacity = 1f,
				BackgroundBrush = SerializableBrushWithEffectFactory.GetBrushWithFill(null),
				ForegroundBrush = SerializableSolidColorBrush.Black,
				IsInEditMode = false,
				TextOptions = TextOptionsState.GetDefault(),
				Shadow = ShadowState.GetDefault(),
				Text = DefaultText,
			};
		}

		/// <summary>
		/// Prefixes the text with a fixed label, for example "TextOverlay Hello".
		/// </summary>
		public  override string ToString()
		{
			return "TextOverlay " + Text;
		}
	}
}
