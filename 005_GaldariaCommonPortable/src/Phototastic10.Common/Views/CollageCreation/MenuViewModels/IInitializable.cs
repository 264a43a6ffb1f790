/*
 * Marks objects that expose a parameterless Initialize step.
 */
namespace Phototastic10.Common.Views.CollageCreation.MenuViewModels
{
    public interface IInitializable
    {
        void Initialize();
    }
}
