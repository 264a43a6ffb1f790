/*
 * Tree node of an SVG document, giving its owner document, parent, child elements and a way to
 * clone it.
 */
using System.Collections.Generic;

namespace Bravador.SvgForXaml.Interfaces
{
    public interface INode
    {
        SvgDocument OwnerDocument { get; }
        INode ParentNode { get; }
        IReadOnlyCollection<SvgElement> ChildNodes { get; }

        /// <summary>
        /// Cloning is shallow unless deep is passed as true.
        /// </summary>
        INode CloneNode(bool deep = false);
    }
}
