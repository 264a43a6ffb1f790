/*
 * Checks that a brush wrapped with effects survives a protobuf round trip when it is read back
 * through the IBrushProvider interface. Every property set on the original must come back
 * unchanged, along with the colour of the inner solid brush and the types of the effects in order.
 */
using System.Linq;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Serialization.Implementation;
using Xunit;

namespace Portable.Tests
{
	public class BrushSerializationTests
	{
		[Fact]
		public void BrushWithEffectsSurvivesAProtobufRoundTrip()
		{
			// The protobuf setup runs before serializing. The round trip deserializes as the
			// interface and then casts, so the concrete wrapper type must be restored.
			ProtoBufInit.Init();
			var brush = new SerializableBrushWithEffect(new SerializableSolidColorBrush(Color.FromArgb(255, 10, 20, 30)))
			{
				BrushTranslation = new Vector2(12.5f, -3f),
				BrushScale = new Vector2(2f, 0.5f),
				Stretch = BrushStretch.UniformToFill,
				Wrap = true
			};
			// The tint is read back through the TintEffect property, so the effect list and that
			// property are expected to agree.
			brush.Effects.Add(new TintEffectModel { Color = Color.FromArgb(128, 200, 100, 50) });

			var restored = (SerializableBrushWithEffect)Protobuf.Deserialize<IBrushProvider>(Protobuf.Serialize(brush));

			Assert.Equal(new Vector2(12.5f, -3f), restored.BrushTranslation);
			Assert.Equal(new Vector2(2f, 0.5f), restored.BrushScale);
			Assert.Equal(BrushStretch.UniformToFill, restored.Stretch);
			Assert.True(restored.Wrap);
			Assert.Equal(Color.FromArgb(128, 200, 100, 50), restored.TintEffect.Color);
			Assert.Equal(Color.FromArgb(255, 10, 20, 30), Assert.IsType<SerializableSolidColorBrush>(restored.Brush).Color);
			// Compares the effect types in order, so a reordered, missing or extra effect fails
			// the test.
			Assert.Equal(brush.Effects.Select(e => e.GetType()), restored.Effects.Select(e => e.GetType()));
		}
	}
}
