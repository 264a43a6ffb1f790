using System.Threading.Tasks;
using Bravador.SvgForXaml;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// An SVG document kept as its text.
    /// </summary>
    [ProtoContract]
    public class SvgDocumentProvider : ISvgDocumentProvider
    {
        [ProtoMember(1)]
        public string Svg { get; set; }

        public Task<SvgDocument> GetSvgDocument()
        {
            return Task.FromResult(SvgDocument.Parse(Svg));
        }
    }
}
