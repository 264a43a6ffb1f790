// Stands in for Bravador.SvgForXaml's SvgDocument: parses SVG text into a tree of SvgElement (System.Xml.Linq).
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Bravador.SvgForXaml
{
    public class SvgDocument
    {
        public SvgElement RootElement { get; }

        private SvgDocument(XElement root)
        {
            RootElement = new SvgElement(this, null, root);
        }

        public static SvgDocument Parse(string text)
        {
            // files exported by drawing programs often carry a DOCTYPE; it is skipped, not resolved
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(text), settings))
            {
                return new SvgDocument(XDocument.Load(reader).Root);
            }
        }
    }
}
