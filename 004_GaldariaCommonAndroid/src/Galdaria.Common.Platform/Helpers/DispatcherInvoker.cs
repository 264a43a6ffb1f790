/*
 * Implements IDispatcherInvoker by posting the action to the Android main thread; Invoke returns
 * before the action runs.
 */
using System;
using Galdaria.Common.Portable.Environment;
using Galdaria.Common.Platform.Helpers;

namespace Galdaria.Common.Platform.Helpers
{
    public class DispatcherInvoker : IDispatcherInvoker
    {
        public void Invoke(Action a)
        {
            RunOnUiThread.Run(a);
        }
    }
}
