/*
 * Read-only access to the current collage state.
 */
using Phototastic.Common.CollageModel.CollageState.Collage;

namespace Phototastic.Common.Environment
{
    public interface ICurrentCollage
    {
        CollageState CurrentCollage { get; }
    }
}
