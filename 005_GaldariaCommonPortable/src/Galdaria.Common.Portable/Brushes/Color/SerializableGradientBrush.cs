/*
 * Abstract base for gradient brushes, holding a spread method and an ordered list of stops. When
 * data is read back, the include tags 106 and 110 choose the linear or radial subtype.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
    [ProtoContract()]
    [ProtoInclude(106, typeof(SerializableLinearGradientBrush))]
    [ProtoInclude(110, typeof(SerializableRadialGradientBrush))]
    public abstract class SerializableGradientBrush : IBrushProvider
    {
        [ProtoMember(1)]
        public GradientSpreadMethod SpreadMethod { get; set; }
        [ProtoMember(2)]
        public List<SerializableGradientStop> GradientStops { get; set; }

        /// <summary>
        /// Each subclass starts with an empty stop list and Pad spread.
        /// </summary>
        protected SerializableGradientBrush()
        {
            GradientStops = new List<SerializableGradientStop>();
            SpreadMethod = GradientSpreadMethod.Pad;
        }
    }
}
