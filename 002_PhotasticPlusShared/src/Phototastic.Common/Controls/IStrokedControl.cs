/*
 * Refreshes the stroke asynchronously, and the stroke width with optional animation milliseconds.
 */
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface IStrokedControl
    {
        Task UpdateStroke();
        void UpdateStrokeWidth(int animationTimeInMillis = 0);
    }
}
