/*
 * Wraps another brush provider with a translation, a scale, a stretch mode and an ordered list of
 * effect models, all tagged for protobuf-net. Wrap is not stored: it is read from and written to
 * the effect list. Reset puts scale and translation back to identity, removes a tint, and then
 * resets each remaining effect.
 */
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Brushes.Win2dEffects;
using Galdaria.Common.Portable.Geometry;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
    [ProtoContract()]
    public class SerializableBrushWithEffect : IBrushProvider
    {
        /// <summary>
        /// The serialization tag sits on the private field, so protobuf-net reads and writes the
        /// wrapped brush directly rather than through the Brush property.
        /// </summary>
        [ProtoMember(1)]
        private IBrushProvider _brush;
        public IBrushProvider Brush { get => _brush; set => _brush = value; }
        [ProtoMember(2)]
        public Vector2 BrushTranslation { get; set; }
        [ProtoMember(3)]
        public Vector2 BrushScale { get; set; }
		[ProtoMember(4)]
		public BrushStretch Stretch { get; set; }

        [ProtoMember(5)]
        public List<IWin2DEffectModel> Effects { get; set; }
        /// <summary>
        /// Gives the first tint model in list order, or null when the list has none.
        /// </summary>
        public TintEffectModel TintEffect => Effects.OfType<TintEffectModel>().FirstOrDefault();
        public bool Wrap
        {
            get
            {
                return Effects.Any(e => e is WrapEffectModel);
            }
            set
            {
                var oldWrap = Wrap;
                if (value && !oldWrap)
                {
                    // Inserted at index 0, so the wrap model comes before every other effect in
                    // list order.
                    Effects.Insert(0, new WrapEffectModel());
                }
                else if (!value && oldWrap)
                {
                    // Removes every wrap model, so duplicates in deserialized data are cleared as
                    // well.
                    Effects.RemoveAll(e => e is WrapEffectModel);
                }
            }
        }

        public SerializableBrushWithEffect() 
		{ 
			Effects = new List<IWin2DEffectModel>(); // protobuf-net leaves an empty list null
		}

        public SerializableBrushWithEffect(IBrushProvider brush)
        {
            Effects = new List<IWin2DEffectModel>();
            // A scale of (1, 1) leaves the wrapped brush at its own size.
            BrushScale = new Vector2(1, 1);
            Brush = brush;
        }

        public void Reset()
        {
            BrushScale = new Vector2(1, 1);
            BrushTranslation = new Vector2(0, 0);
            RemoveTint();
            // This runs after RemoveTint, so the tint that was removed is not reset. The loop must
            // not add or remove effects while it runs.
            foreach (var effect in Effects)
            {
                effect.Reset();
            }
        }

        /// <summary>
        /// Only the first tint is removed. With no tint, Remove is given null and the list is
        /// unchanged unless it holds a null entry.
        /// </summary>
        public void RemoveTint()
        {
            var tintEffect = Effects.FirstOrDefault(e => e is TintEffectModel) as TintEffectModel;
            Effects.Remove(tintEffect);
        }
    }
}
