/*
 * Checks network availability, offering both asynchronous and synchronous variants.
 */
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.NetworkService.Interfaces
{
    public interface INetworkAvailabilityChecker
    {
        Task CheckNetworkAvailabilityAsync();

        void CheckNetworkAvailability();
    }
}
