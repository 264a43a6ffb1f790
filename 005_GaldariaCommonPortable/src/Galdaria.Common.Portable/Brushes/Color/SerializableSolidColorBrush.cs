/*
 * Serializable brush made of one color, with a few preset colors and a readable text form.
 */
using Galdaria.Common.Portable.Media;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
    [ProtoContract()]
    public class SerializableSolidColorBrush : IBrushProvider
    {
        /// <summary>
        /// Each preset builds a new instance on every access. Changing the color of a returned
        /// brush therefore does not affect later calls.
        /// </summary>
        public static SerializableSolidColorBrush Transparent => new SerializableSolidColorBrush { Color = Media.Color.Transparent };
        public static SerializableSolidColorBrush White => new SerializableSolidColorBrush { Color = Media.Color.White };
        public static SerializableSolidColorBrush Black => new SerializableSolidColorBrush { Color = Media.Color.Black };
        public static SerializableSolidColorBrush Gray => new SerializableSolidColorBrush { Color = Media.Color.Gray };

        [ProtoMember(1)]
        public Media.Color Color { get; set; }

        public SerializableSolidColorBrush()
        {
        }

        public SerializableSolidColorBrush(Galdaria.Common.Portable.Media.Color color)
        {
            Color = color;
        }

        public override string ToString()
        {
            // Produces the type name followed by the color's own string form.
            return $"SerializableSolidColorBrush {Color}";
        }
    }
}
