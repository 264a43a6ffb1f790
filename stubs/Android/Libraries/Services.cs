// Stand-in for the services the app reaches through Android libraries: Plugin.CurrentActivity,
// Firebase.Messaging (delivers only what the device hands it), Android.Gms.Common (Play services
// present), Microsoft.AppCenter(.Analytics/.Crashes) and WindowsAzure.Messaging (both record a log
// line and do nothing else: nothing leaves the machine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }
		Context AppContext { get; }
		void Init(Application application);
		void Init(Activity activity, Android.OS.Bundle bundle);
	}

	public static class CrossCurrentActivity
	{
		public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

		/// <summary>The top activity of the device's stack (or the one set explicitly).</summary>
		sealed class CurrentActivityImplementation : ICurrentActivity
		{
			Activity _set;
			public Activity Activity
			{
				get => _set != null && !_set.IsDestroyed && _set == ActivityStack.Top ? _set : ActivityStack.Top;
				set => _set = value;
			}
			public Context AppContext => Application.Context;
			/// <summary>
			/// Empty here; the plugin's Init registers lifecycle callbacks to track activities.
			/// </summary>
			public void Init(Application application) { }
			public void Init(Activity activity, Android.OS.Bundle bundle) => _set = activity;
		}
	}
}

namespace Firebase.Messaging
{
	public class RemoteMessage : Java.Lang.Object
	{
		public RemoteMessage(IDictionary<string, string> data) { Data = new Dictionary<string, string>(data); }
		public IDictionary<string, string> Data { get; }
		/// <summary>
		/// From is always /topics/all here, unlike Firebase, which gives each message's sender.
		/// </summary>
		public string From => "/topics/all";
		public string MessageId { get; } = Guid.NewGuid().ToString("N");
	}

	public class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }
		public virtual void OnNewToken(string token) { }
		public virtual void OnDeletedMessages() { }

		static IEnumerable<Type> ServiceTypes() =>
			AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.Where(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(FirebaseMessagingService));

		/// <summary>A push message arriving: each of the app's messaging services gets it on a worker
		/// thread (as Firebase delivers). Returns the number of services reached.</summary>
		public static int Deliver(IDictionary<string, string> data)
		{
			int n = 0;
			foreach (var t in ServiceTypes())
			{
				var service = (FirebaseMessagingService)Activator.CreateInstance(t);
				UiThread.Track(Task.Run(() =>
				{
					try { service.OnMessageReceived(new RemoteMessage(data)); }
					catch (Exception e) { UiThread.Report(e); }
				}));
				n++;
			}
			Logcat.Write('I', "FirebaseMessaging", $"message {string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value))} to {n} service(s)");
			return n;
		}

		/// <summary>A new registration token for the app's messaging services.</summary>
		public static void DeliverToken(string token)
		{
			foreach (var t in ServiceTypes())
			{
				var service = (FirebaseMessagingService)Activator.CreateInstance(t);
				UiThread.Track(Task.Run(() =>
				{
					try { service.OnNewToken(token); }
					catch (Exception e) { UiThread.Report(e); }
				}));
			}
		}
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3;
	}

	/// <summary>Play services count as present, so the app registers for push messages.</summary>
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
		/// <summary>
		/// Always Success whatever the context, unlike Google Play services, which checks the
		/// device.
		/// </summary>
		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
		/// <summary>
		/// Always false here; Google's version is true for errors the user can fix.
		/// </summary>
		public bool IsUserResolvableError(int errorCode) => false;
		public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
	}
}

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		/// <summary>
		/// The secret is ignored and nothing starts, unlike App Center's Start.
		/// </summary>
		public static void Start(string appSecret, params Type[] services) =>
			Logcat.Write('I', "AppCenter", "start (recorded only): " + string.Join(", ", services.Select(s => s.Name)));
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
			Logcat.Write('I', "AppCenter", "event " + name + (properties == null ? "" : " " + string.Join(", ", properties.Select(kv => kv.Key + "=" + kv.Value))));
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public static class Crashes
	{
		public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params object[] attachments) =>
			Logcat.Write('E', "AppCenter", "error " + exception.GetType().Name + ": " + exception.Message);
	}
}

namespace WindowsAzure.Messaging
{
	public class Registration : Java.Lang.Object
	{
		internal Registration(string id) { RegistrationId = id; }
		public string RegistrationId { get; }
	}

	/// <summary>Notification Hub registration, recorded only.</summary>
	public class NotificationHub : Java.Lang.Object
	{
		readonly string _hub;
		public NotificationHub(string notificationHubPath, string connectionString, Context context) { _hub = notificationHubPath; }

		public Registration Register(string pnsHandle, params string[] tags)
		{
			Logcat.Write('I', "NotificationHub", $"register {_hub} token={pnsHandle} tags=[{string.Join(",", tags ?? new string[0])}] (recorded only)");
			// The id is made locally from the handle's hash; no Notification Hub is contacted.
			return new Registration("local-" + Math.Abs((pnsHandle ?? "").GetHashCode()));
		}
	}
}
