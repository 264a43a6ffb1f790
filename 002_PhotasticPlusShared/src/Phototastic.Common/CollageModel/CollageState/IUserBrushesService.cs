/*
 * Manages the user's brush list: design brushes are added in bulk, picked brushes are created one
 * at a time, and dominant colors are set asynchronously with a per-row count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Galdaria.Common.Portable.Brushes;

namespace Phototastic.Common.CollageModel.CollageState
{
    public interface IUserBrushesService
    {
        IReadOnlyList<UserBrush> Brushes { get;  }

        void StartNewPickedBrush();
        UserBrush NewPickedBrush(IBrushProvider brush);
        void AddDesignBrushes(IEnumerable<IBrushProvider> brushes);
        Task SetDominantColors(int numColorsPerRow);
    }
}
