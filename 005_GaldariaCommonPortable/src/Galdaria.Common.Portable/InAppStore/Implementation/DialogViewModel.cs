/*
 * Holds the state a view binds to for a dialog: title, button labels, which buttons exist or are
 * enabled, and how the dialog ended. CloseCommand and CancelCommand are created on first read and
 * call the virtual Close and Cancel. Those set IsOpened to false, record the outcome in WasClosed
 * or WasCancelled, and raise PropertyChanged for IsOpened. Subclasses can override Title,
 * CanClose, CanCancel, HasClose and both actions.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class DialogViewModel : ObservableObject, IDialogViewModel, IContentDialogViewModel
    {
        public virtual string Title { get; }

        public bool IsLightDismissalEnabled { get; set; }

        /// <summary>
        /// This is a plain auto-property, so setting it from outside raises no PropertyChanged;
        /// only Close and Cancel announce the change.
        /// </summary>
        public bool IsOpened { get; set; }

        public virtual bool CanClose { get; protected set; } = true;

        public virtual bool CanCancel { get; protected set; } = true;

        public bool HasCancel { get; set; } = true;

        public virtual bool HasClose { get; protected set; } = true;

        /// <summary>
        /// Built once and cached in _closeCommand, so every read returns the same command instance.
        /// </summary>
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(Close));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel));

        public bool HasCancelInTitleBar { get; set; }

        public bool WasClosed { get; private set; }

        public bool WasCancelled { get; private set; }

        /// <summary>
        /// Default labels are read from AppResources when the instance is created and can be
        /// replaced afterwards.
        /// </summary>
        public string CloseText { get; set; } = Galdaria.Common.Portable.Resources.AppResources.Ok;
        public string CancelText { get; set; } = Galdaria.Common.Portable.Resources.AppResources.Cancel;
        private RelayCommand _cancelCommand;
        private RelayCommand _closeCommand;

        public DialogViewModel()
        {

        }

        public DialogViewModel(string title) : this()
        {
            Title = title;
        }

        public virtual void Cancel()
        {
            IsOpened = false;
            WasCancelled = true;
            // Only IsOpened is announced; WasCancelled is set without a change notification.
            RaisePropertyChanged(() => IsOpened);

        }

        public virtual void Close()
        {
            IsOpened = false;
            WasClosed = true;
            RaisePropertyChanged(() => IsOpened);
        }
    }
}
