/*
 * Records analytics events, including handled and unhandled exceptions, with attributes given as a
 * dictionary or as a single key-value pair, and can be closed.
 */
using System.Collections.Generic;
using System;

namespace Galdaria.Common.Portable.Logging
{
    public interface IAnalytics
    {
        void Close();
        void AddUnhandledExceptionEvent(Exception ex, string message);
        void AddHandledExceptionEvent(Exception ex, string message);
        void AddEvent(string eventName, Dictionary<string, string> attributes = null);

        void AddEvent(string eventName, string key, string value);
    }
}
