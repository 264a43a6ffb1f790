/*
 * Describes how one SVG layer, found by its id, is painted. It is either a stroke with a width or
 * a fill, using a brush provider. IsStroke and DisplayName are both derived from the nested enum.
 */
using System;
using System.ComponentModel;
using Bravador.SvgForXaml.Primitives;
using GalaSoft.MvvmLight;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    [ProtoContract()]
    public class SvgLayerPaint : ObservableObject
    {
        [ProtoMember(1)]
        public string LayerId { get; set; }
        [ProtoMember(2)]
        public Type PaintType { get; set; }
        [ProtoMember(3)]
        public float StrokeWidth { get; set; }
        [ProtoMember(4)]
        public IBrushProvider Brush { get; set; }

        public bool IsStroke => PaintType == Type.Stroke;

        /// <summary>
        /// Any value other than Stroke is shown as Fill.
        /// </summary>
        public string DisplayName => PaintType == Type.Stroke ? "Stroke" : "Fill";

        /// <summary>
        /// Stroke is value zero, so an instance built with the parameterless constructor is a
        /// stroke until PaintType is set.
        /// </summary>
        public enum Type
        {
            Stroke,
            Fill
        }

        public SvgLayerPaint()
        {
        }

        public SvgLayerPaint(string layerId, Type paintType)
        {
            LayerId = layerId;
            PaintType = paintType;
        }
    }
}
