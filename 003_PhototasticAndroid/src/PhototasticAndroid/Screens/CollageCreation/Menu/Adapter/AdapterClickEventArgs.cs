/*
 * Carries the clicked row's view and adapter position to a click handler.
 */
using System;
using Android.Views;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.Adapter
{
    public class AdapterClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }
}
