/*
 * A control with a hook to update when its selection state changes.
 */
namespace Phototastic.Common.Controls
{
    public interface ISelectableControl
    {
        void UpdateIsSelected();
    }

}
