/*
 * Supplies a parsed SVG document asynchronously along with its raw markup; protobuf subtype tags
 * let either implementation be serialized through this interface.
 */
using System.Threading.Tasks;
using Bravador.SvgForXaml;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    [ProtoContract]
    [ProtoInclude(101, typeof(SvgDocumentFromFileProvider))]
    [ProtoInclude(102, typeof(SvgDocumentProvider))]
    public interface ISvgDocumentProvider
    {
        Task<SvgDocument> GetSvgDocument();

        string Svg { get; }
    }
}
