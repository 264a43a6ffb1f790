using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.Res;
using Nito.AsyncEx.Synchronous;
using PCLStorage;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Environment
{
	/// <summary>
	/// Android InAppBilling implementation, wrapper over the Xamarin Cross Platform library.
	/// </summary>
	public class InAppBilling : IDisposable
	{
		/// <summary>
		/// Private so instances can only be created through CheckSupportAndTryConnect.
		/// </summary>
		private InAppBilling()
		{

		}

		/// <summary>
		/// factory method that creates a Disposable InAppBilling object
		/// which will be connected if billing services are available
		/// and throw if it cannot connect
		/// </summary>
		/// <returns></returns>
		public async static Task<InAppBilling> CheckSupportAndTryConnect()
		{
			InAppBilling connection = new InAppBilling();
			await connection._CheckSupportAndTryConnect();
			return connection;
		}

		private async Task _CheckSupportAndTryConnect()
		{
			if(IsConnected)
			{
				throw new Exception("InAppBillingHelper already connected");
			}

			// Unsupported billing does not throw: the user sees a message and the returned object
			// stays unconnected, so callers must check IsConnected.
			if (!CrossInAppBilling.IsSupported)
			{
				await AppEnvironment.Current.UserMessageService.ShowMessage(
					AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.in_app_billing_unavailable_alert_title),
					AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.general_error) + "...");
				return;
			}

			IsConnected = await Current.ConnectAsync();
			if (!IsConnected)
			{
				throw new Exception("Failed to connect to in app purchase service");
			}
		}

		public async Task Disconnect()
		{
			try
			{
				//close the connection
				if (IsConnected)
				{
					await Current.DisconnectAsync();
				}

			}
			catch (Exception ex)
			{
				ex.BreakAndLog("Disconnect");
			}
            finally
            {
				// Cleared even when DisconnectAsync fails, so a later Disconnect or Dispose skips
				// the service call.
				IsConnected = false;
			}
		}

		public bool IsConnected { get; private set; } = false;

		/// <summary>
		/// Every instance uses the same static plugin object.
		/// </summary>
		public IInAppBilling Current { get => CrossInAppBilling.Current; }
	
		/// <summary>
		/// Blocks the calling thread until Disconnect completes.
		/// </summary>
		public void Dispose()
		{
			//call the async operation from the sync API
			Disconnect().WaitAndUnwrapException();

		}
	}
}
