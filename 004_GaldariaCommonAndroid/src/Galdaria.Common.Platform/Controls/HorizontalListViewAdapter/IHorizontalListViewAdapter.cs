/*
 * Adapter contract that supplies an item count and a view for each position, aware of selection.
 */
using Android.Views;

namespace Galdaria.Common.Platform.Controls
{
    public interface IHorizontalListViewAdapter
    {
        int Count { get; }
        View GetTextView(bool isSelected, int position, View convertView);
    }
}
