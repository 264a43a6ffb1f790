using Android.Runtime;

namespace Galdaria.Common.Platform.Controls
{
    /// <summary>
    /// The delegate used for the <see cref="Pivot.SelectionChanged"/> event.
    /// </summary>
    /// <param name="sender">The pivot control.</param>
    /// <param name="e">The event parameter of the <see cref="SelectionChangedEventArgs"/> type.</param>
    [Preserve]
    public delegate void SelectionChangedChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
