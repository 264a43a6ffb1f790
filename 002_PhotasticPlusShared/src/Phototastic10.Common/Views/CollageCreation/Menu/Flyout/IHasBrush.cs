/*
 * Exposes the current stroke brush and sets a new brush asynchronously.
 */
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes;

namespace Phototastic10.Common.Views.CollageCreation.Menu.Flyout
{
    public interface IHasBrush
    {
        IBrushProvider StrokeBrush { get; }

        Task SetBrush(IBrushProvider brush);
    }
}
