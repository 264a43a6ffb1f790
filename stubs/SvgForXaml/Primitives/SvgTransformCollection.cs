// Stands in for Bravador.SvgForXaml's SvgTransformCollection: the transform="..." list of an element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Bravador.SvgForXaml.Primitives
{
    public class SvgTransformCollection
    {
        private static readonly Regex TransformRegex = new Regex(@"(matrix|translate|scale|rotate|skewX|skewY)\s*\(([^)]*)\)");

        private readonly List<SvgMatrix> _transforms;

        private SvgTransformCollection(List<SvgMatrix> transforms)
        {
            _transforms = transforms;
        }

        /// <summary>All transforms of the list as one matrix (the list applies right to left, as in SVG).</summary>
        public SvgMatrix Result => _transforms.Aggregate(SvgMatrix.Identity, (result, t) => result.Multiply(t));

        public static SvgTransformCollection Parse(string text)
        {
            var transforms = new List<SvgMatrix>();
            foreach (Match match in TransformRegex.Matches(text ?? ""))
            {
                var v = match.Groups[2].Value
                    .Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture))
                    .ToArray();
                transforms.Add(ToMatrix(match.Groups[1].Value, v));
            }
            return new SvgTransformCollection(transforms);
        }

        private static SvgMatrix ToMatrix(string kind, double[] v)
        {
            switch (kind)
            {
                case "matrix":
                    return new SvgMatrix(v[0], v[1], v[2], v[3], v[4], v[5]);
                case "translate":
                    return new SvgMatrix(1, 0, 0, 1, v[0], v.Length > 1 ? v[1] : 0);
                case "scale":
                    return new SvgMatrix(v[0], 0, 0, v.Length > 1 ? v[1] : v[0], 0, 0);
                case "rotate":
                    var angle = v[0] * Math.PI / 180;
                    var rotation = new SvgMatrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), 0, 0);
                    if (v.Length < 3)
                        return rotation;
                    return new SvgMatrix(1, 0, 0, 1, v[1], v[2]).Multiply(rotation).Multiply(new SvgMatrix(1, 0, 0, 1, -v[1], -v[2]));
                case "skewX":
                    return new SvgMatrix(1, 0, Math.Tan(v[0] * Math.PI / 180), 1, 0, 0);
                default:
                    return new SvgMatrix(1, Math.Tan(v[0] * Math.PI / 180), 0, 1, 0, 0);
            }
        }
    }
}
