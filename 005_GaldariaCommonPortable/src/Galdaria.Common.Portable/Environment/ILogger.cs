/*
 * Accepts one log message string at a time; where it is written is left to each implementation.
 */
namespace Galdaria.Common.Portable.Environment
{
    public interface ILogger
    {
        void Log(string log);
    }
}
