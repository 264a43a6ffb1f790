/*
 * Navigates to a page type with an optional argument, or goes back.
 */
namespace Phototastic.Common.Environment
{
    public interface IPhototasticNavigationService
    {
        void NavigateTo(NavigationPageType t, object o = null);
        void GoBack();
    }
}
