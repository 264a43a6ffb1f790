/*
 * Shadow control that is told asynchronously when its source shape changes, and can be
 * invalidated.
 */
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface IShadowControl : IControl
    {
        Task SourceShapeChanged();
        void Invalidate();
    }
}
