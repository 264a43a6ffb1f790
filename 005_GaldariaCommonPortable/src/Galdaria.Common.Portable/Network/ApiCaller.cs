/*
 * Wraps a delegate that performs an API call: it awaits the network check first, then the call.
 * ExecuteRequest catches Refit's ApiException and returns a new T that carries the status, reason
 * and error text. Execute lets every exception through.
 */
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Models.Base;
using Galdaria.Common.Portable.NetworkService.Interfaces;
using Refit;

namespace Galdaria.Common.Portable.Network
{
    /// <summary>
    /// Runs API requests: checks the network first (throws NetworkNotAvailableException without one) and turns
    /// an HTTP error answer of the server into a response whose StatusCode/Error say so (HasError).
    /// </summary>
    public class ApiCaller : IRequestExecuter
    {
        private readonly INetworkAvailabilityChecker _networkAvailabilityChecker;

        public ApiCaller(INetworkAvailabilityChecker networkAvailabilityChecker)
        {
            _networkAvailabilityChecker = networkAvailabilityChecker;
        }

        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance. Exceptions
        /// other than ApiException, including any from the network check, still reach the caller.
        /// </summary>
        public async Task<T> ExecuteRequest<T>(Func<Task<T>> api) where T : ResponseDtoBase
        {
            await CheckNetwork().NoSyncBack();
            try
            {
                return await api().NoSyncBack();
            }
            catch (ApiException ex)
            {
                var response = Activator.CreateInstance<T>();
                response.StatusCode = (int)ex.StatusCode;
                response.StatusMessage = ex.ReasonPhrase;
                // The response body is preferred as the error text; an empty or whitespace body
                // falls back to the exception's message.
                response.Error = string.IsNullOrWhiteSpace(ex.Content) ? ex.Message : ex.Content;
                return response;
            }
        }

        public async Task<T> Execute<T>(Func<Task<T>> api)
        {
            await CheckNetwork().NoSyncBack();
            return await api().NoSyncBack();
        }

        private Task CheckNetwork()
        {
            // Without a checker, no check is made and the call goes ahead directly.
            return _networkAvailabilityChecker?.CheckNetworkAvailabilityAsync() ?? Task.CompletedTask;
        }
    }
}
