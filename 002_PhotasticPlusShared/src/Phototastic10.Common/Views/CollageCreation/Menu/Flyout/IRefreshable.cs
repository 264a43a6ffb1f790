/*
 * Something that can be refreshed asynchronously on demand.
 */
using System.Threading.Tasks;

namespace Phototastic10.Common.Views.CollageCreation.Menu.Flyout
{
    public interface IRefreshable
    {
        Task Refresh();
    }
}
