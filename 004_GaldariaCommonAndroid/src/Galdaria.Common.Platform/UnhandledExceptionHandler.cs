/*
 * Logs unhandled exceptions from both the .NET app domain and the Android runtime to the Android
 * log under the tag EXCEPTION. Every call to RegisterUnhandledExceptionHandlers attaches another
 * pair of handlers, so it is meant to run once.
 */
using System;
using Android.Runtime;
using Android.Util;

namespace Galdaria.Common.Platform
{
    public class UnhandledExceptionHandler
    {
        private const string TAG = "EXCEPTION";

        public static void RegisterUnhandledExceptionHandlers()
        {
            // .NET Unhanded Exceptions
            AppDomain.CurrentDomain.UnhandledException += (s, e) => CurrentDomainUnhandledException(e);
                // Android ( Java ) UnHandled Exceptions
                AndroidEnvironment.UnhandledExceptionRaiser += (s, e) => AndroidUnhandledException(e);
        }

        private static void AndroidUnhandledException(RaiseThrowableEventArgs e)
        {
            PrintEx(e.Exception);
            // Marking the event handled tells the Android runtime that the exception has been
            // dealt with.
            e.Handled = true;
        }

        private static void CurrentDomainUnhandledException(UnhandledExceptionEventArgs e)
        {
            PrintEx((Exception) e.ExceptionObject);
        }

        private static void PrintEx(object e)
        {
            for (var i = 0; i < 3; i++)
                Log.Info(TAG, "******************************************************************************");
            if (e is Exception ex)
            {
                Log.Info(TAG, ".NET UnhandledException:  " + e.GetType() + ", Message: " + ex.Message);
                Log.Info(TAG, ex.StackTrace ?? "");
            }

            // Java.Lang.Exception also derives from System.Exception, so a Java exception is
            // logged by both blocks.
            if (e is Java.Lang.Exception jl)
            {
                Log.Info(TAG, "Java UnhandledException:  " + e.GetType() + ", Message: " + jl.Message);
                Log.Info(TAG, jl.StackTrace ?? "");
            }
        }
    }
}
