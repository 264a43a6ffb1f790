/*
 * Queues an action on the Android main thread's looper and returns without waiting for it.
 */
using System;
using Android.App;
using Android.OS;

namespace Galdaria.Common.Platform.Helpers
{
    public static class RunOnUiThread
    {
        public static void Run(Action a)
        {
            new Handler(Application.Context.MainLooper).Post(a);
        }
    }
}
