/*
 * An SVG node that also exposes its element tag name.
 */
namespace Bravador.SvgForXaml.Interfaces
{
    public interface IElement : INode
    {
        string TagName { get; }
    }
}
