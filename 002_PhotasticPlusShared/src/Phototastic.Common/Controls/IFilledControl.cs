/*
 * A control whose fill can be refreshed asynchronously.
 */
using System.Threading.Tasks;

namespace Phototastic.Common.Controls
{
    public interface IFilledControl
    {
        Task UpdateFill();
    }
}
