/*
 * Event data carrying a screen index and an X position for a screen change.
 */
using System;
using Android.Runtime;

namespace Galdaria.Common.Platform.Controls
{
	[Preserve(AllMembers = true)]
	public class ScreenChangedEventArgs : EventArgs
	{
		public int CurrentScreen { get; set; }
		public int CurrentX { get; set; }
	}
}
