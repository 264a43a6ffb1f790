/*
 * Reasons an operation ended unsuccessfully: failure, cancellation, network error or product load
 * failure.
 */
namespace Galdaria.Common.Portable.Progress
{
    public enum ErrorStatus
    {
        Failed,
        Cancelled,
        NetworkError,
        ProductLoadFailed
    }
}
