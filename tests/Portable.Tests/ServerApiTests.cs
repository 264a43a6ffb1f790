/*
 * Checks how the server API behaves when the licence server fails and when the network is down.
 * The first test starts a local HTTP listener on a free port that answers its one request with
 * status 500. It points the API at the listener through an environment variable, then checks the
 * request path and the error result. The second test expects the network check to throw before any
 * request is made.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Network;
using Galdaria.Common.Portable.NetworkService.Interfaces;
using Xunit;

namespace Portable.Tests
{
	public class ServerApiTests
	{
		private class NoNetwork : INetworkAvailabilityChecker
		{
			public Task CheckNetworkAvailabilityAsync() => throw new NetworkNotAvailableException();
			public void CheckNetworkAvailability() => throw new NetworkNotAvailableException();
		}

		/// <summary>
		/// Binding to port 0 lets the operating system pick a free port, which is read back and
		/// released for the HTTP listener.
		/// </summary>
		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public async Task LicenceServerErrorGivesAnErrorAnswerAndNoLicences()
		{
			var baseUri = $"http://localhost:{FreePort()}/";
			using (var server = new HttpListener())
			{
				server.Prefixes.Add(baseUri);
				server.Start();
				// Attached before the API call so the single request is caught; the path is
				// returned only after the response is closed.
				var answered = server.GetContextAsync().ContinueWith(t =>
				{
					var path = t.Result.Request.Url.AbsolutePath;
					t.Result.Response.StatusCode = 500;
					t.Result.Response.Close();
					return path;
				});
				// Points the API at the local listener; it is set before the factory builds the
				// API.
				System.Environment.SetEnvironmentVariable("PHOTOTASTIC_SERVER_URI", baseUri);

				var api = new ServerApiFactory(new HttpClientFactory(), new DummyNetworkAvailabilityChecker()).GetApi();
				var result = await api.GetProductLicenses("user1");

				Assert.Equal("/api/GetProductLicenses", await answered);
				Assert.True(result.HasError);
				Assert.Equal(500, result.StatusCode);
				// An error answer still carries a data collection that is empty, because
				// Assert.Empty fails on null.
				Assert.Empty(result.Data);
			}
		}

		[Fact]
		public async Task WithoutNetworkNoRequestIsMade()
		{
			// This checker throws on every check, so the call must fail at that check before the
			// null second dependency is used.
			var api = new ServerApi(new ApiCaller(new NoNetwork()), null);

			await Assert.ThrowsAsync<NetworkNotAvailableException>(() => api.GetProductLicenses("user1"));
		}
	}
}
