/*
 * Event data for a selection change, holding the previous and current views and the selected
 * position.
 */
using System;
using Android.Runtime;
using Android.Views;

namespace Galdaria.Common.Platform.Controls
{
	[Preserve(AllMembers = true)]
	public class SelectionChangedEventArgs : EventArgs
	{
		public View PreviousView { get; set; }
		public View CurrentView { get; set; }
		public int Position { get; set; }
	}
}
