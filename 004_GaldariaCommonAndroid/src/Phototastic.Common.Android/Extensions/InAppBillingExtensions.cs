/*
 * Adds a billing helper that awaits disconnection first, then disposes the shared
 * CrossInAppBilling instance only when the caller passes connected as true.
 */
using System;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

namespace Phototastic.Common.Android.Extensions
{
    public static class InAppBillingExtensions
    {
        public static async Task DisconnectAndDispose(this IInAppBilling billing, bool connected)
        {
            await billing.DisconnectAsync();

            // The disconnect above runs whatever the flag says; the flag decides only the static
            // dispose.
            if (connected)
            {
                CrossInAppBilling.Dispose();
            }
        }
    }
}
