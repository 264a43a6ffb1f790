/*
 * No-op network checker whose methods return at once without checking anything.
 */
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.NetworkService.Interfaces
{
    public class DummyNetworkAvailabilityChecker : INetworkAvailabilityChecker
    {
        /// <summary>
        /// Has no await, so it finishes synchronously.
        /// </summary>
        public async Task CheckNetworkAvailabilityAsync()
        {
        }

        public void CheckNetworkAvailability()
        {
        }
    }
}
