/*
 * Exposes the transform list of an SVG element that can be transformed.
 */
using Bravador.SvgForXaml.Primitives;

namespace Bravador.SvgForXaml.Interfaces
{
    public interface ISvgTransformable
    {
        SvgTransformCollection Transform { get; }
    }
}
