/*
 * Sends a coupon code entered by the user to the server for the current app user, and tells the
 * user when that fails. The view model uses the injected message and network-availability
 * services. It reads the server API and user id from the shared CommonAppEnvironment.Current.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.NetworkService.Interfaces;
using Phototastic.Common.Environment;
using Phototastic.Common.Resources;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class SendCouponCodeViewModel : ObservableObject
    {
        private readonly IUserMessages _messages;
        private readonly INetworkAvailabilityChecker _networkAvailabilityChecker;

        public SendCouponCodeViewModel(IUserMessages messages,
            INetworkAvailabilityChecker networkAvailabilityChecker)
        {
            _messages = messages;
            _networkAvailabilityChecker = networkAvailabilityChecker;
        }

        /// <summary>
        /// Returns true only when the server accepts the code. A rejection, a missing network or
        /// any other exception shows a message and yields false, so the caller never receives an
        /// exception from here.
        /// </summary>
        public async Task<bool> SendCouponCodeToServerAndRestoreProducts(string couponCode)
        {
            bool res;
            try
            {
                // Runs first, so an offline device is reported through the
                // NetworkNotAvailableException branch before any request is built.
                await _networkAvailabilityChecker.CheckNetworkAvailabilityAsync();
                var env = CommonAppEnvironment.Current;
                // The code is serialized as a JSON string literal, so ABC is sent as "ABC" with
                // quotes, UTF-8 encoded with a JSON content type.
                res = await env.ServerApi.SendCouponCodeToServer(env.ApplicationUserId.UserId,
                    new StringContent(JsonConvert.SerializeObject(couponCode), Encoding.UTF8, "application/json"));

                if (!res)
                {
                    await _messages.ShowMessage(AppResources.CouponCodeNotWorkingErrorMessage, AppResources.InfoCaps);
                    return false;
                }

                return true;
            }
            catch (NetworkNotAvailableException)
            {
                await _messages.ShowNoInternetAvailableMessage();
            }
            catch (Exception exception)
            {
                await _messages.ShowAndLogException(exception, "Sorry, but an error occurred :(");
            }

            return false;
        }
    }
}
