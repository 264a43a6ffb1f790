/*
 * A filter chain start made of one plain colour, stored under tag 103 of IFilterImage; it takes no
 * input, counts as on only while Color has a value, and Reset clears that value.
 */
using ProtoBuf;

using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    /// <summary>
    /// A filter chain start that is a plain colour.
    /// </summary>
    [ProtoContract]
    public class ColorSourceFilterDescription
        : IFilterImage, IFilterImageSource
    {
        [ProtoMember(1)]
        public Color? Color { get; set; }

        public string Name
        {
            get { return AppResources.ColorSource; }
        }

        public bool IsOn
        {
            get { return Color.HasValue; }
        }

        public void Reset()
        {
            Color = null;
        }
    }
}
