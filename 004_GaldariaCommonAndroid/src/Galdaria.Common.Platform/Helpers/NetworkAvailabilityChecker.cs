/*
 * Checks connectivity through the Android ConnectivityManager and signals a missing network by
 * throwing NetworkNotAvailableException.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Net;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.NetworkService.Interfaces;

namespace Galdaria.Common.Platform.Helpers
{
    public class NetworkAvailabilityChecker : INetworkAvailabilityChecker
    {
        /// <summary>
        /// Looked up once, on the first check, from the application context.
        /// </summary>
        private static readonly Lazy<ConnectivityManager> ConnectivityManager = new Lazy<ConnectivityManager>(() =>
        (ConnectivityManager)Application.Context.GetSystemService(Application.ConnectivityService));

        public static void CheckNetworkAvailability()
        {
            // No active network (null info) counts as unavailable, and so does a network that is
            // neither connected nor connecting.
            var isNetworkAvailable = ConnectivityManager.Value.ActiveNetworkInfo?.IsConnectedOrConnecting == true;
            if (!isNetworkAvailable)
                throw new NetworkNotAvailableException();
        }

        /// <summary>
        /// Runs the same check on a thread pool thread; the exception surfaces when the task is
        /// awaited.
        /// </summary>
        public async Task CheckNetworkAvailabilityAsync()
        {
            await Task.Run(() => CheckNetworkAvailability());
        }

        void INetworkAvailabilityChecker.CheckNetworkAvailability()
        {
            CheckNetworkAvailability();
        }
    }
}
