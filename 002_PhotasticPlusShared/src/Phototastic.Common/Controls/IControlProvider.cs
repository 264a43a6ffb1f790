/*
 * Disposable holder of an untyped control and its manipulation container.
 */
using System;

namespace Phototastic.Common.Controls
{
    public interface IControlProvider : IDisposable
    {
        object Control { get; }
        object ManipulationContainer { get; }
    }
}
