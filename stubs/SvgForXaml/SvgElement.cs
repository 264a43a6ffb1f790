// Stands in for Bravador.SvgForXaml's element classes: one element of an SVG document with its attributes,
// inline style, transform and child elements.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Bravador.SvgForXaml.Css;
using Bravador.SvgForXaml.Interfaces;
using Bravador.SvgForXaml.Primitives;

namespace Bravador.SvgForXaml
{
    public class SvgElement : IElement, ISvgStylable, ISvgTransformable
    {
        private readonly XElement _xml;
        private List<SvgElement> _childNodes;
        private CssStyleDeclaration _style;
        private SvgTransformCollection _transform;

        internal SvgElement(SvgDocument ownerDocument, SvgElement parent, XElement xml)
        {
            OwnerDocument = ownerDocument;
            ParentNode = parent;
            _xml = xml;
        }

        public SvgDocument OwnerDocument { get; }

        public INode ParentNode { get; }

        /// <summary>The element name without namespace, e.g. "path" or "g".</summary>
        public string TagName => _xml.Name.LocalName;

        public string Id => GetAttribute("id");

        public string ClassName => GetAttribute("class");

        public IReadOnlyCollection<SvgElement> ChildNodes =>
            _childNodes ?? (_childNodes = _xml.Elements().Select(e => new SvgElement(OwnerDocument, this, e)).ToList());

        public CssStyleDeclaration Style => _style ?? (_style = new CssStyleDeclaration(GetAttribute("style")));

        public SvgTransformCollection Transform => _transform ?? (_transform = SvgTransformCollection.Parse(GetAttribute("transform")));

        /// <summary>The attribute's text, or null when the element does not have it.</summary>
        public string GetAttribute(string name)
        {
            return _xml.Attribute(name)?.Value;
        }

        public ICssValue GetPresentationAttribute(string name)
        {
            var value = GetAttribute(name);
            return value == null ? null : new CssValue(value);
        }

        public INode CloneNode(bool deep = false)
        {
            var copy = deep ? new XElement(_xml) : new XElement(_xml.Name, _xml.Attributes());
            return new SvgElement(OwnerDocument, null, copy);
        }

        public override string ToString()
        {
            return Id == null ? "<" + TagName + ">" : "<" + TagName + " id=" + Id + ">";
        }
    }
}
