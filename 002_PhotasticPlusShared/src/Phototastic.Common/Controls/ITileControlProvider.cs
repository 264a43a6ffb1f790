/*
 * Control provider that also exposes a separate center control object.
 */
namespace Phototastic.Common.Controls
{
    public interface ITileControlProvider : IControlProvider
    {
        object CenterControl { get; }
    }
}
