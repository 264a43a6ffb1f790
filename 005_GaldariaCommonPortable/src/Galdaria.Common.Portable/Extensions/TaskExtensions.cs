using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>Awaits without coming back to the caller's synchronization context (the UI thread).</summary>
        public static ConfiguredTaskAwaitable NoSyncBack(this Task task)
        {
            // Code after such an await may run off the UI thread and must not touch views.
            return task.ConfigureAwait(false);
        }

        public static ConfiguredTaskAwaitable<T> NoSyncBack<T>(this Task<T> task)
        {
            return task.ConfigureAwait(false);
        }
    }
}
