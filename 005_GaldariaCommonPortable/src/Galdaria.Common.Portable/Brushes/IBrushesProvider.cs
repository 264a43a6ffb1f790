/*
 * Hands out brush providers either one at a time or in a batch of a requested count.
 */
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Brushes
{
    public interface IBrushesProvider
    {
        IBrushProvider GetNextBrush();

        List<IBrushProvider> GetNextBrushes(int numBrushes);
    }
}
