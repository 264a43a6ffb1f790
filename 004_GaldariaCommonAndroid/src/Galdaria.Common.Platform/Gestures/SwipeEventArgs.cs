/*
 * Event data carrying the direction of a detected swipe.
 */
using Android.Gestures;
using System;

namespace Galdaria.Common.Platform.Gestures
{
    public class SwipeEventArgs : EventArgs
    {
        public SwipeDirection SwipeDirection { get; set; }
    }
}
