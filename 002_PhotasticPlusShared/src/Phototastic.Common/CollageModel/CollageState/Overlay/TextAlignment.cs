/*
 * Combinable flag values for horizontal and vertical text alignment.
 */
using System;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
    [Flags]
    public enum TextAlignment
    {
        None = 0x00,
        Left = 0x01,
        Right = 0x02,
        /// <summary>
        /// Equals Left | Right, so HasFlag(Left) is also true for centered text.
        /// </summary>
        HorizontalCenter = 0x01 | 0x02, //0x03

        Top = 0x04,
        Bottom = 0x08,
        VerticalCenter = 0x04 | 0x08, //0x0C
        Center = HorizontalCenter,

        Justify = 0x40
    }
}
