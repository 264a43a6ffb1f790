using System;
using Android.OS;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Helpers;
using Phototastic.Common.Environment;

namespace PhototasticAndroid.Screens.CollageCreation
{
	/// <summary>
	/// The editor's part in the activity's life: while the editor is in the background (gallery, camera, share)
	/// Android may end the app; so the collage is saved then and its path remembered, and the app's start
	/// (<see cref="AppState.Init"/>) brings it back as the current collage. When the editor goes away for good
	/// the path is forgotten.
	/// </summary>
	public class CollageCreationLifeCycleHandler : ILoggable
	{
		private static AppState AppState => CommonAppEnvironment.Current?.AppState;

		public async void OnSaveInstanceState(Bundle outState)
		{
			this.LogInfoMethodName();
			var collage = AppState?.CurrentCollage;
			if (collage == null)
				return;

			try
			{
				AppState.RememberCurrentCollagePath();
				if (!await collage.IsSaved())
				{
					await collage.Save();
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(OnSaveInstanceState));
			}
		}

		public void OnDestroy()
		{
			this.LogInfoMethodName();
			AppState?.ForgetCurrentCollagePath();
		}

		public void OnBackKeyPressed()
		{
			this.LogInfoMethodName();
			AppState?.ForgetCurrentCollagePath();
		}

		public void OnPause() => this.LogInfoMethodName();

		public void OnRestart() => this.LogInfoMethodName();

		public void OnResume() => this.LogInfoMethodName();
	}
}
