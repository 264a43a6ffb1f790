using Android.Runtime;

namespace Galdaria.Common.Platform.Controls
{
    /// <summary>
    /// The delegate used for the <see cref="Pivot.ScreenChanged"/> event.
    /// </summary>
    /// <param name="sender">The pivot control.</param>
    /// <param name="e">The event parameter of the <see cref="ScreenChangedEventArgs"/> type.</param>
    [Preserve]
    public delegate void ScreenChangedEventHandler(object sender, ScreenChangedEventArgs e);
}
