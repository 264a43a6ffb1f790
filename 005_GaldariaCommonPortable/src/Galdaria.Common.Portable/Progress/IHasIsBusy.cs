/*
 * Minimal contract for objects exposing a settable busy flag.
 */
namespace Galdaria.Common.Portable.Progress
{
    public interface IHasIsBusy
    {
        bool IsBusy { get; set; }
    }
}
