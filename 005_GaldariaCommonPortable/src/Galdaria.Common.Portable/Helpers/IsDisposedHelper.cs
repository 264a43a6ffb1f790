using System.Threading;

namespace Galdaria.Common.Portable.Helpers
{
	/// <summary>
	/// Makes Dispose run once: CheckIsDisposedAndSet answers whether it was already disposed and marks it disposed.
	/// </summary>
	public class IsDisposedHelper
	{
		private int _isDisposed;

		public bool IsDisposed => _isDisposed != 0;

		public bool CheckIsDisposedAndSet()
		{
			return Interlocked.Exchange(ref _isDisposed, 1) != 0;
		}
	}
}
