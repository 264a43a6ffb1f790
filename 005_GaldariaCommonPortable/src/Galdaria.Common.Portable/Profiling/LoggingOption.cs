/*
 * Selects the logging mode: none, an external analytics service, or an open-and-close-only mode.
 */
namespace Galdaria.Common.Portable.Profiling
{
    public enum LoggingOption
    {
        None,
        AppCenter,
        OpenCloseOnly,
    }
}
