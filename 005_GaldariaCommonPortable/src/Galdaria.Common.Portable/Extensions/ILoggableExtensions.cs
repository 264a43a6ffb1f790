/*
 * Adds a LogInfo extension to ILoggable; its body is empty, so calls have no effect.
 */
using Galdaria.Common.Portable.Environment;

namespace Galdaria.Common.Portable.Extensions
{
    public static class ILoggableExtensionscs
    {
        public static void LogInfo(this ILoggable i, string s)
        {
        }
    }
}
