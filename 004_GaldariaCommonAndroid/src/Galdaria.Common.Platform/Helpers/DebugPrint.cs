/*
 * Takes a debug line and discards it; WriteLine's body is empty.
 */
using Java.Lang;
using Exception = System.Exception;

namespace Galdaria.Common.Platform.Helpers
{
    public static class DebugPrint
    {
        public static void WriteLine(string s)
        {
        }
    }
}
