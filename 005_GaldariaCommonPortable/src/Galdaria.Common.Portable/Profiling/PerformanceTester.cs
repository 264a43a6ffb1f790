using System;
using System.Collections.Generic;
using System.Diagnostics;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Logging;

namespace Galdaria.Common.Portable.Profiling
{
    /// <summary>
    /// Measures the time of a using block and logs it when the block ends. OpenCloseOnly also logs when it
    /// starts; AppCenter also sends the time as an analytics event.
    /// </summary>
    public class PerformanceTester : IDisposable
    {
        private readonly string _name;
        private readonly LoggingOption _loggingOption;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public PerformanceTester(string name, LoggingOption loggingOption = LoggingOption.None)
        {
            _name = name;
            _loggingOption = loggingOption;
            if (loggingOption == LoggingOption.OpenCloseOnly)
                Dbg.Write($"PERF {_name} started");
        }

        public void Dispose()
        {
            if (!_stopwatch.IsRunning)
                return;
            _stopwatch.Stop();
            Dbg.Write($"PERF {_name} took {_stopwatch.ElapsedMilliseconds} ms");
            if (_loggingOption == LoggingOption.AppCenter)
                Analytics.AddEvent("Performance", new Dictionary<string, string>
                {
                    { "Name", _name },
                    { "Milliseconds", _stopwatch.ElapsedMilliseconds.ToString() }
                });
        }
    }
}
