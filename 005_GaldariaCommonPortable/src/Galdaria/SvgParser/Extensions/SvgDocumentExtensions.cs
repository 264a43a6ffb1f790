/*
 * Flattens an SVG document into an SvgModel of path outlines. ConvertToSimpleSvgModel reads the
 * root's viewBox or size, then AddShapes walks the element tree depth first and carries the
 * accumulated transform. For each supported shape, GetPathData builds path-data text, which
 * SvgPathDataParser feeds into a PathPartProtoCreator before the transform is applied. Numbers and
 * Length parse attribute values with invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using Bravador.SvgForXaml;
using Bravador.SvgForXaml.Primitives;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;
using Galdaria.Common.Portable.Imaging.Svg.Proto;

namespace Galdaria.SvgParser.Extensions
{
    public static class SvgDocumentExtensions
    {
        /// <summary>
        /// The walk skips the whole subtree under any of these tags, so shapes inside definitions,
        /// clip paths, masks or gradients never become outlines.
        /// </summary>
        private static readonly string[] NotRendered =
        {
            "defs", "clipPath", "mask", "symbol", "pattern", "marker", "linearGradient", "radialGradient", "style", "title", "desc", "metadata"
        };

        /// <summary>
        /// The outlines of all shapes of the document (path, rect, circle, ellipse, polygon, polyline, line) as one
        /// path model each, with their transforms applied, in the coordinates of the view box; the model's size is
        /// the view box size (or width/height, or the extent of the shapes).
        /// </summary>
        public static SvgModel ConvertToSimpleSvgModel(this SvgDocument document)
        {
            var root = document.RootElement;
            var model = new SvgModel();
            // A viewBox counts only when exactly four numbers parse; anything else falls back to
            // the width and height attributes.
            var viewBox = Numbers(root.GetAttribute("viewBox"));
            var rootMatrix = SvgMatrix.Identity;
            if (viewBox.Length == 4)
            {
                model.Width = viewBox[2];
                model.Height = viewBox[3];
                // Shifts the shapes so the viewBox origin lands at (0,0): viewBox "10 20 100 50"
                // gives a 100 by 50 model with every point moved by (-10,-20). No scaling to width
                // or height is applied.
                rootMatrix = new SvgMatrix(1, 0, 0, 1, -viewBox[0], -viewBox[1]);
            }
            else
            {
                model.Width = Length(root.GetAttribute("width"));
                model.Height = Length(root.GetAttribute("height"));
            }

            AddShapes(root, rootMatrix, model);

            // When no usable size came out, the largest X and the largest Y over all points become
            // the width and height, measured from the origin rather than from the smallest point.
            if ((model.Width <= 0 || model.Height <= 0) && model.Points.Any())
            {
                model.Width = model.Points.Max(p => p.X);
                model.Height = model.Points.Max(p => p.Y);
            }
            return model;
        }

        private static void AddShapes(SvgElement element, SvgMatrix parentMatrix, SvgModel model)
        {
            // A hidden or non-rendered element ends the walk for its whole subtree, children
            // included.
            if (NotRendered.Contains(element.TagName) || IsHidden(element))
            {
                return;
            }

            // Each element's own transform is combined with its ancestors', so a shape inside
            // nested groups receives every group's transform.
            var matrix = parentMatrix.Multiply(element.Transform.Result);
            var pathData = GetPathData(element);
            if (pathData != null)
            {
                var creator = new PathPartProtoCreator();
                SvgPathDataParser.Parse(pathData, creator);
                // Path data that yields no parts adds nothing, but the element's children are
                // still visited.
                if (!creator.isEmpty)
                {
                    var path = new SvgPathModel { Id = element.Id, PathParts = creator.Paths };
                    // SVG's matrix(a,b,c,d,e,f) maps to M11, M12, M21, M22, M41 and M42. This
                    // matches the row-vector form x' = a*x + c*y + e, y' = b*x + d*y + f that
                    // Vector2.TransformCoordinate reads.
                    var transform = new Matrix
                    {
                        M11 = (float)matrix.A, M12 = (float)matrix.B,
                        M21 = (float)matrix.C, M22 = (float)matrix.D,
                        M41 = (float)matrix.E, M42 = (float)matrix.F
                    };
                    path.Transform(ref transform);
                    model.Paths.Add(path);
                }
            }

            // Children are visited after their parent's own shape, so paths are added in document
            // order.
            foreach (var child in element.ChildNodes)
            {
                AddShapes(child, matrix, model);
            }
        }

        private static bool IsHidden(SvgElement element)
        {
            // The style property takes precedence over the presentation attribute, and only the
            // exact value "none" hides an element.
            var display = element.Style.GetPropertyValue("display") ?? element.GetPresentationAttribute("display");
            return display?.CssText == "none";
        }

        private static string GetPathData(SvgElement e)
        {
            switch (e.TagName)
            {
                case "path":
                    return e.GetAttribute("d");
                case "rect":
                    return RectPath(Length(e.GetAttribute("x")), Length(e.GetAttribute("y")), Length(e.GetAttribute("width")),
                        Length(e.GetAttribute("height")), e.GetAttribute("rx"), e.GetAttribute("ry"));
                case "circle":
                    var r = Length(e.GetAttribute("r"));
                    return EllipsePath(Length(e.GetAttribute("cx")), Length(e.GetAttribute("cy")), r, r);
                case "ellipse":
                    return EllipsePath(Length(e.GetAttribute("cx")), Length(e.GetAttribute("cy")), Length(e.GetAttribute("rx")), Length(e.GetAttribute("ry")));
                case "polygon":
                    // In path syntax, coordinate pairs after a moveto are read as linetos, so "0,0
                    // 10,0 10,10" becomes "M0,0 10,0 10,10Z", a closed triangle. The polyline case
                    // differs only in leaving out the Z.
                    return e.GetAttribute("points") == null ? null : "M" + e.GetAttribute("points") + "Z";
                case "polyline":
                    return e.GetAttribute("points") == null ? null : "M" + e.GetAttribute("points");
                case "line":
                    return Format("M{0},{1}L{2},{3}", Length(e.GetAttribute("x1")), Length(e.GetAttribute("y1")),
                        Length(e.GetAttribute("x2")), Length(e.GetAttribute("y2")));
                default:
                    return null;
            }
        }

        /// <summary>
        /// A rect with zero or negative width or height gives null and draws nothing.
        /// </summary>
        private static string RectPath(float x, float y, float w, float h, string rxText, string ryText)
        {
            if (w <= 0 || h <= 0)
                return null;
            // a missing rx or ry takes the other's value (SVG rules), both limited to half the side
            var rx = Math.Min(Length(rxText ?? ryText), w / 2);
            var ry = Math.Min(Length(ryText ?? rxText), h / 2);
            // Square corners are used when either radius is zero: x 0, y 0, w 10, h 5 gives
            // "M0,0H10V5H0Z".
            if (rx <= 0 || ry <= 0)
                return Format("M{0},{1}H{2}V{3}H{0}Z", x, y, x + w, y + h);
            // The path starts just after the top-left corner, runs clockwise and joins each pair
            // of sides with a quarter arc (sweep flag 1). For example, rx 2 on a 10 by 5 rect at
            // the origin begins "M2,0H8A2,2 0 0 1 10,2".
            return Format("M{0},{1}H{2}A{4},{5} 0 0 1 {6},{7}V{8}A{4},{5} 0 0 1 {9},{10}H{11}A{4},{5} 0 0 1 {12},{13}V{14}A{4},{5} 0 0 1 {0},{1}Z",
                x + rx, y, x + w - rx, 0, rx, ry, x + w, y + ry, y + h - ry, x + w - rx, y + h, x + rx, x, y + h - ry, y + ry);
        }

        private static string EllipsePath(float cx, float cy, float rx, float ry)
        {
            if (rx <= 0 || ry <= 0)
                return null;
            // Two large half arcs, from the leftmost point to the rightmost and back, close the
            // ellipse. A circle at (5,5) with r 2 gives "M3,5A2,2 0 1 0 7,5A2,2 0 1 0 3,5Z".
            return Format("M{0},{1}A{2},{3} 0 1 0 {4},{1}A{2},{3} 0 1 0 {0},{1}Z", cx - rx, cy, rx, ry, cx + rx);
        }

        private static string Format(string format, params object[] args)
        {
            // Invariant culture keeps '.' as the decimal separator, so the generated path text
            // doesn't depend on the locale.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>A length attribute in user units ("12", "12px"); missing or relative (%) lengths count as 0.</summary>
        private static float Length(string text)
        {
            // "12px" gives 12. "50%" or "2em" fails to parse and gives 0, as does any value that
            // holds more than one number.
            var numbers = Numbers(text?.Replace("px", ""));
            return numbers.Length == 1 ? numbers[0] : 0;
        }

        private static float[] Numbers(string text)
        {
            // Null or empty text gives an empty array, and a single unparsable part discards the
            // whole list, so "0 0 abc 10" yields no numbers.
            var parts = (text ?? "").Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new float[parts.Length];
            for (var i = 0; i < parts.Length; i++)
            {
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]))
                    return new float[0];
            }
            return result;
        }
    }
}
