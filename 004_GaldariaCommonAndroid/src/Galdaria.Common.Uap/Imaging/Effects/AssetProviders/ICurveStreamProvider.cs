/*
 * Supplies a stream for a curve asset named by its file name.
 */
using System.IO;

namespace Galdaria.Common.Uap.Imaging.Effects.AssetProviders
{
    public interface ICurveStreamProvider
    {
        Stream GetCurveStream(string fileName);
    }
}
