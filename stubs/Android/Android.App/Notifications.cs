// Stand-in for Android.App's notifications and PendingIntent (Mono.Android): posted notifications
// are listed in Android.Host.Screen.Notifications; sending a PendingIntent starts its activity.
using System;
using Android.Content;
using Android.Graphics;
using Android.Host;

namespace Android.App
{
	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

	[Flags]
	public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864, Mutable = 33554432 }

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; set; }
		public string Title { get; set; }
		public string Text { get; set; }
		public string BigText { get; set; }
		public int SmallIcon { get; set; }
		public Bitmap LargeIcon { get; set; }
		public bool AutoCancel { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public override string ToString() => $"{Title}: {BigText ?? Text}";
	}

	public class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Context context, Intent intent, PendingIntentFlags flags) { Context = context; Intent = intent; Flags = flags; }
		public Context Context { get; }
		public Intent Intent { get; }
		public PendingIntentFlags Flags { get; }

		/// <summary>
		/// Builds a new PendingIntent on every call, ignores requestCode and never returns null.
		/// Android matches an existing one by intent and request code, and it honours NoCreate,
		/// UpdateCurrent and CancelCurrent.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, flags);

		/// <summary>What tapping the notification does: starts the intent's activity (a new task).</summary>
		public void Send()
		{
			var i = new Intent(Intent);
			i.AddFlags(ActivityFlags.NewTask);
			ActivityStack.Start(Application.Context, i, -1);
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public static readonly NotificationManager Instance = new NotificationManager();
		public static NotificationManager FromContext(Context context) => Instance;

		/// <summary>
		/// Only logs the channel id, where Android registers the channel with the system.
		/// </summary>
		public void CreateNotificationChannel(NotificationChannel channel) => Logcat.Write('I', "Notification", "channel " + channel.Id);

		public void Notify(int id, Notification notification)
		{
			lock (Screen.Notifications)
			{
				Screen.Notifications.RemoveAll(n => n.id == id);
				Screen.Notifications.Add((id, notification));
			}
			Logcat.Write('I', "Notification", $"#{id} {notification}");
		}

		public void Cancel(int id) { lock (Screen.Notifications) Screen.Notifications.RemoveAll(n => n.id == id); }
		public void CancelAll() { lock (Screen.Notifications) Screen.Notifications.Clear(); }
	}
}
