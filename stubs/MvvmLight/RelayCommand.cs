// Stands in for GalaSoft.MvvmLight.Command.RelayCommand (MvvmLightLibs, not served): an ICommand over delegates.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
	/// <summary>
	/// CanExecuteChanged is never raised here; MvvmLight's RelayCommand has RaiseCanExecuteChanged
	/// for that.
	/// </summary>
	public class RelayCommand : ICommand
	{
		private readonly Action _execute;
		private readonly Func<bool> _canExecute;

		public RelayCommand(Action execute, Func<bool> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
				_execute();
		}
	}
}
