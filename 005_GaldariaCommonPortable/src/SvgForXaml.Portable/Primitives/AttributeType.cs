/*
 * Enums for SVG fill rule, unit type, paint type and gradient spread method. In each of them
 * Unknown has the value zero.
 */
using System;

namespace Bravador.SvgForXaml.Primitives
{
    public enum SvgFillRuleType : byte
    {
        Unknown,
        NonZero,
        EvenOdd,
    }

    public enum SvgUnitType : ushort
    {
        Unknown,
        UserSpaceOnUse,
        ObjectBoundingBox,
    }

    public enum SvgPaintType : ushort
    {
        Unknown,

        RgbColor,
        RgbColorIccColor,

        /// <summary>
        /// None is fixed at 101, so CurrentColor and UriNone follow as 102 and 103. The explicit
        /// 104 matches the next implicit value.
        /// </summary>
        None = 101,
        CurrentColor,
        UriNone,
        UriCurrentColor = 104,
        UriRgbColor,
        UriRgbColorIccColor,
        Uri,
    }
}

namespace Bravador.SvgForXaml.Gradients
{
    public enum SvgSpreadMethodType : ushort
    {
        Unknown,
        Pad,
        Reflect,
        Repeat,
    }
}
