/*
 * Describes a curve editor with a label, icon, description and priority, plus a list of point
 * lists in RgbLuts. Unlike the other editor models it has no ValuePropertyName and numbers
 * Priority 3 and Description 4.
 */
using ProtoBuf;
using Galdaria.Imaging.Curves;
using Galdaria.Common.Portable.Geometry;
using System.Collections.Generic;

namespace Galdaria.Imaging.Effect.FilterEditors
{
    [ProtoContract]
    public class CurveFilterEditorModel : IFilterEditorModel
    {
        [ProtoMember(1)]
        public string Icon { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public int Priority { get; set; }

        [ProtoMember(4)]
        public string Description { get; set; }

        /// <summary>
        /// Get-only and created empty, so callers fill this list rather than replace it.
        /// </summary>
        [ProtoMember(5)]
        public List<List<PointF>> RgbLuts {get;} = new List<List<PointF>>();

        public CurveFilterEditorModel(string name = null)
        {
            Name = name;
        }

        public CurveFilterEditorModel() { }
    }
}
