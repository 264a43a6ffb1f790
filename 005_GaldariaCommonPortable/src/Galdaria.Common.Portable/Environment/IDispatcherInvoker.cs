/*
 * Lets portable code run an action through a dispatcher without knowing the platform's own
 * dispatcher.
 */
using System;

namespace Galdaria.Common.Portable.Environment
{
    public interface IDispatcherInvoker
    {
        void Invoke(Action a);
    }
}
