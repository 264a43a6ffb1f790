using System;
using System.Collections.Generic;
using Galdaria.Common.Portable.Logging;
using Microsoft.AppCenter.Crashes;

namespace Phototastic.Common.Android.Helpers
{
    /// <summary>Hands the app's analytics events and exceptions on to AppCenter.</summary>
    public class AppCenterAnalytics : IAnalytics
    {
        public void Close()
        {
            // AppCenter sends its events by itself: there is nothing to flush or close
        }

        public void AddUnhandledExceptionEvent(Exception ex, string message)
        {
            // Handled and unhandled errors share TrackError; the "Unhandled" property tells them
            // apart.
            Crashes.TrackError(ex, new Dictionary<string, string> { { "Message", message }, { "Unhandled", bool.TrueString } });
        }

        public void AddHandledExceptionEvent(Exception ex, string message)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> { { "Message", message } });
        }

        public void AddEvent(string eventName, Dictionary<string, string> attributes = null)
        {
            // attributes may be null, which sends an event with no properties.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, attributes);
        }

        public void AddEvent(string eventName, string key, string value)
        {
            // An event with exactly one property.
            AddEvent(eventName, new Dictionary<string, string> { { key, value } });
        }
    }
}
