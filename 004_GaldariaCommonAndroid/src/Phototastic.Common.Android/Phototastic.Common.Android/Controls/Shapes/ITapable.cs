using Galdaria.Common.Platform.Gestures;

namespace PhototasticAndroid.Controls.Shapes
{
    /// <summary>
    /// Defines an object that can be tapped.
    /// </summary>
    public interface ITapable
    {
        /// <summary>
        /// Handles incoming tap-events.
        /// </summary>
        /// <param name="sender">The event initiator.</param>
        /// <param name="e">Contains event data.</param>
        bool Tap(object sender, TapEventArgs e);
    }
}
