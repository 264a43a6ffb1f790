// Stands in for GalaSoft.MvvmLight.ViewModelBase (MvvmLightLibs, not served): the base of the app's view models.
namespace GalaSoft.MvvmLight
{
	public abstract class ViewModelBase : ObservableObject
	{
	}
}
