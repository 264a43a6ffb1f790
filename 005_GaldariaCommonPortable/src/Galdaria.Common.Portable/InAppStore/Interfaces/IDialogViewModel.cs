/*
 * Read-only dialog traits: a title and whether it can be cancelled or closed.
 */
namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IDialogViewModel
    {
        bool CanCancel { get; }
        string Title { get; }
        bool CanClose { get; }
    }
}
