/*
 * Styling access for SVG elements: class name, style declaration, and lookup of a presentation
 * attribute by name.
 */
using Bravador.SvgForXaml.Css;

namespace Bravador.SvgForXaml.Interfaces
{
    public interface ISvgStylable
    {
        string ClassName { get; }
			
        CssStyleDeclaration Style { get; }
        ICssValue GetPresentationAttribute( string name );
	}
}
