// Stand-in for Android.App.Activity, Application, Service, the manifest attributes and Result
// (Mono.Android). The lifecycle is driven by Android.Host.ActivityStack on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataMimeType { get; set; }
		public string[] DataMimeTypes { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public int Priority { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
		public bool Enabled { get; set; } = true;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AllowBackup { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) { Name = name; }
		public string Name { get; }
		public string Value { get; set; }
		public string Resource { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Application _instance;
		static readonly object Gate = new object();

		public Application() { }
		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The application context (one per process).</summary>
		public static Context Context
		{
			// In this stub the context is one plain Application built on first use under the lock,
			// never an instance of an Application subclass the app declares, as the process's
			// application object on Android would be.
			get { lock (Gate) return _instance ?? (_instance = new Application()); }
		}

		public virtual void OnCreate() { }
	}

	public class Service : ContextWrapper
	{
		public Service() { }
		protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public virtual void OnCreate() { }
		public virtual void OnDestroy() { }
		public Application Application => (Application)global::Android.App.Application.Context;
	}

	/// <summary>Where an activity is in its lifecycle.</summary>
	public enum ActivityState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

	public class Activity : ContextWrapper, IWindowHost
	{
		Window _window;
		Intent _intent;

		public Activity() { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public ActivityState State { get; internal set; }
		/// <summary>The activity that started this one for a result, and the request code (-1 for none).</summary>
		public Activity ResultTo { get; internal set; }
		public int RequestCode { get; internal set; } = -1;
		public Result ResultCode { get; private set; } = Result.Canceled;
		public Intent ResultData { get; private set; }

		public Intent Intent { get => _intent ?? (_intent = new Intent()); set => _intent = value; }
		public override Context BaseContext => global::Android.App.Application.Context;
		public Application Application => (Application)global::Android.App.Application.Context;
		public Window Window => _window ?? (_window = new Window(this, new WindowManagerLayoutParams()));
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public MenuInflater MenuInflater => new MenuInflater(this);
		public bool IsFinishing { get; internal set; }
		/// <summary>True when this is the bottom activity of its task.</summary>
		public bool IsTaskRoot => ActivityStack.Activities.FirstOrDefault() == this;
		public bool IsDestroyed => State == ActivityState.Destroyed;
		public string Title { get; set; }
		public void SetTitle(int titleId) => Title = Resources.GetString(titleId);
		public View CurrentFocus => Window.CurrentFocus;
		public ActivityAttribute Attribute => (ActivityAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
		/// <summary>The options menu built by OnCreateOptionsMenu (null when the activity has none).</summary>
		public IMenu OptionsMenu { get; internal set; }

		#region lifecycle (called by ActivityStack)

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public virtual void OnWindowFocusChanged(bool hasFocus) { }
		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
		public virtual void OnLowMemory() { }
		public virtual void OnUserInteraction() { }

		/// <summary>Back key: finishes the activity unless the app overrides it.</summary>
		public virtual void OnBackPressed() => Finish();

		internal void PerformCreate(Bundle savedInstanceState)
		{
			Window.DecorView.AttachToWindow(this);
			State = ActivityState.Created;
			OnCreate(savedInstanceState);
			OnPostCreate(savedInstanceState);
			var menu = new Menu();
			if (OnCreateOptionsMenu(menu) && menu.Size() > 0) OptionsMenu = menu;
		}

		internal void PerformStart() { State = ActivityState.Started; OnStart(); }
		internal void PerformRestart() { OnRestart(); PerformStart(); }
		internal void PerformResume() { State = ActivityState.Resumed; OnResume(); OnPostResume(); OnWindowFocusChanged(true); }
		internal void PerformPause() { if (State != ActivityState.Resumed) return; State = ActivityState.Paused; OnWindowFocusChanged(false); OnPause(); }
		/// <summary>
		/// OnSaveInstanceState gets a new Bundle that is dropped straight after, so no saved state
		/// reaches a later OnCreate; Android keeps that bundle and passes it back when it recreates
		/// the activity.
		/// </summary>
		internal void PerformStop() { if (State == ActivityState.Stopped || State == ActivityState.Destroyed) return; OnSaveInstanceState(new Bundle()); State = ActivityState.Stopped; OnStop(); }
		internal void PerformDestroy() { State = ActivityState.Destroyed; OnDestroy(); Window.DecorView.DetachFromWindow(); }
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		#endregion

		#region content

		public virtual void SetContentView(int layoutResID)
		{
			var decor = (ViewGroup)Window.DecorView;
			decor.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, decor, true);
		}

		public virtual void SetContentView(View view) => Window.SetContentView(view);
		public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; Window.SetContentView(view); }
		public View FindViewById(int id) => Window.DecorView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		/// <summary>Touch input of the window: the decor view first, then OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down) OnUserInteraction();
			if (Window.SuperDispatchTouchEvent(ev)) return true;
			return OnTouchEvent(ev);
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		(int widthSpec, int heightSpec) IWindowHost.MeasureSpecs() =>
			(View.MeasureSpec.MakeMeasureSpec(Screen.WidthPixels, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(Screen.HeightPixels, MeasureSpecMode.Exactly));

		(int x, int y) IWindowHost.Position(int measuredWidth, int measuredHeight) => (0, 0);

		#endregion

		#region navigation

		public override void StartActivity(Intent intent) => ActivityStack.Start(this, intent, -1);
		public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityStack.Start(this, intent, requestCode);
		public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

		public void SetResult(Result resultCode) => SetResult(resultCode, null);
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

		public virtual void Finish() => ActivityStack.Finish(this);
		/// <summary>
		/// Finishes every activity in ActivityStack.Activities. Android finishes only this activity
		/// and the ones below it in the same task that share its affinity.
		/// </summary>
		public void FinishAffinity() { foreach (var a in ActivityStack.Activities) a.Finish(); }
		/// <summary>
		/// Empty in this stub, so nothing is recorded. On Android this sets the enter and exit
		/// animations of the next transition.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }

		public void RunOnUiThread(Action action)
		{
			if (UiThread.IsCurrent) action();
			else UiThread.Post(action);
		}

		public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

		public void RequestPermissions(string[] permissions, int requestCode) => ActivityStack.RequestPermissions(this, permissions, requestCode);
		/// <summary>
		/// Always false here. Android returns true once the user has denied the permission without
		/// asking not to be asked again.
		/// </summary>
		public bool ShouldShowRequestPermissionRationale(string permission) => false;

		public void InvalidateOptionsMenu()
		{
			var menu = new Menu();
			OptionsMenu = OnCreateOptionsMenu(menu) && menu.Size() > 0 ? menu : null;
		}

		#endregion

		public override string ToString() => GetType().Name;
	}
}
