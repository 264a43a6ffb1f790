/*
 * Busy-state contract for long operations: a message, busy and indeterminate flags, an integer
 * progress value and a cancellation token.
 */
using System.Threading;

namespace Galdaria.Common.Portable.Interfaces
{
    public interface IHasProgress
    {
        string BusyInfo { get; set; }
        bool IsBusy { get; set; }
        bool IsIndeterminateProgress { get; set; }
        int Progress { get; set; }
        CancellationToken Token { get; }
    }
}
