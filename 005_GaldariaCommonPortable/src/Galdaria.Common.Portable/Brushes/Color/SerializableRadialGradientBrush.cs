/*
 * Radial gradient that adds only an origin point to the inherited spread method and stops. Its
 * constructor sets an empty stop list and Pad spread.
 */
using Galdaria.Common.Portable.Geometry;
using System.Collections.Generic;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Color
{
    [ProtoContract()]
    public class SerializableRadialGradientBrush : SerializableGradientBrush
    {
        public SerializableRadialGradientBrush()
        {
            GradientStops = new List<SerializableGradientStop>();
            SpreadMethod = GradientSpreadMethod.Pad;
        }
        [ProtoMember(1)]
        public PointF GradientOrigin { get; set; }
        
}
}
