/*
 * Builds a ServerApi per call: a Refit IServerApi proxy on a client aimed at the fixed base URI,
 * plus an ApiCaller sharing the injected network checker.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Refit;
using Galdaria.Common.Portable.NetworkService.Interfaces;

namespace Galdaria.Common.Portable.Network
{
    public class ServerApiFactory : IServerApiFactory
    {
        private readonly IHttpClientFactory _clientFactory;
        private readonly INetworkAvailabilityChecker _networkAvailabilityChecker;

        /// <summary>
        /// Expression-bodied, so each access creates new default settings.
        /// </summary>
        private static RefitSettings RefitSettings => new RefitSettings();

        //constructor
        public ServerApiFactory(IHttpClientFactory clientFactory, INetworkAvailabilityChecker networkAvailabilityChecker)
        {
            _clientFactory = clientFactory;
            _networkAvailabilityChecker = networkAvailabilityChecker;
        }

        public IServerApi GetApi()
        {
            var httpClient = _clientFactory.GetClient();
            // HttpClient throws if BaseAddress changes after its first request, so GetClient must
            // return an unused client.
            httpClient.BaseAddress = new Uri(NetworkApiConstants.BaseUri);

            var apiCaller = new ApiCaller(_networkAvailabilityChecker);

            var serverApi = new ServerApi(apiCaller, RestService.For<IServerApi>(httpClient, RefitSettings));

            return serverApi;
        }
    }
}
