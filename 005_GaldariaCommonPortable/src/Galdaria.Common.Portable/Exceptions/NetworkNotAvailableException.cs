using System;

namespace Galdaria.Common.Portable.Exceptions
{
	/// <summary>Thrown by the network availability check when the device has no connection.</summary>
	public class NetworkNotAvailableException : Exception
	{
		public NetworkNotAvailableException() : base("No network connection is available.")
		{
		}
	}
}
