/*
 * Base view model that gives pages a back-navigation command, routed to the navigation service
 * held by CommonAppEnvironment.Current.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Phototastic.Common.Environment;

namespace Phototastic10.ViewModels
{
    public class ViewModelWithNavigationBase : ObservableObject
    {
        private ICommand _goBackCommand;

        protected IPhototasticNavigationService NavigationService => CommonAppEnvironment.Current.NavigationService;

        public ICommand GoBackCommand
        {
            // Created on first read, and only if no command has been assigned. The command can
            // always execute and calls the overridable GoBack.
            get { return _goBackCommand ?? (_goBackCommand = new RelayCommand(() => GoBack(), () => true)); }
            set
            {
                if (Equals(_goBackCommand, value)) return;
                _goBackCommand = value;
                RaisePropertyChanged(nameof(GoBackCommand));
            }
        }

        public virtual void GoBack()
        {
            NavigationService.GoBack();
        }
    }
}
