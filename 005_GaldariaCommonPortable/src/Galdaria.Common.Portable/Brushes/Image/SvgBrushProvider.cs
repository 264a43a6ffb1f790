/*
 * Paints from an SVG document that it gets through a serializable document provider, which is its
 * only state.
 */
using System.Threading.Tasks;
using Bravador.SvgForXaml;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// A brush painted from an SVG document.
    /// </summary>
    [ProtoContract]
    public class SvgBrushProvider : IBrushProvider
    {
        [ProtoMember(1)]
        public ISvgDocumentProvider SvgDocumentProvider { get; set; }

        public SvgBrushProvider()
        {
        }

        public SvgBrushProvider(ISvgDocumentProvider svgDocumentProvider)
        {
            SvgDocumentProvider = svgDocumentProvider;
        }

        public Task<SvgDocument> GetSvgDocument()
        {
            // Each call asks the provider again and caches nothing; the provider must be set
            // first.
            return SvgDocumentProvider.GetSvgDocument();
        }
    }
}
