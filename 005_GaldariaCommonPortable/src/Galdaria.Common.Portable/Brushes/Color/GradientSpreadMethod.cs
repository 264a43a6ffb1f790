namespace Galdaria.Common.Portable.Brushes.Color
{
    /// <summary>
    /// Specifies how to draw a gradient outside of its normalized offset
    /// range.
    /// </summary>
    public enum GradientSpreadMethod
    {
        /// <summary>
        /// Gradually extends the gradient color to the outer bounds of the
        /// element. (This is the default value.)
        /// </summary>
        Pad,

        /// <summary>
        /// Reflects the gradient from the end of the brush's gradient back to
        /// its beginning until the element's outer bounds are filled.
        /// </summary>
        Reflect,

        /// <summary>
        /// Repeats the gradient in the brush's inherent Transform (and then in
        /// its RelativeTransform) until the element's outer bounds are filled.
        /// </summary>
        /// <remarks>
        ///The repetition continues over the whole outer bounds of the element
        ///in both x and y directions.
        ///
        ///In general, a consumer should chose a GradientSpreadMethod that
        ///will result in the smallest output file possible. For example, if
        ///the brush has color at both endpoints being transparent and the
        ///SpreadMethod is set to Repeat, then it would be more efficient to
        ///output the Repeat, since some svg viewers will not do this, the
        ///use of Pad instead could become necessary. (However, Pad only
        ///supported in SVG 1.2)
        /// </remarks>
        Repeat
    }
}
