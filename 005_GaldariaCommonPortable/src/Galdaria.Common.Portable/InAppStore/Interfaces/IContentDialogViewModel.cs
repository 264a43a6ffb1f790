/*
 * Change-notifying dialog state: whether the dialog is open and whether light dismissal is
 * allowed.
 */
using System.ComponentModel;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IContentDialogViewModel : INotifyPropertyChanged
    {
        bool IsOpened { get; set; }
        bool IsLightDismissalEnabled { get; set; }
    }
}
