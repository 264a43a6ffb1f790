namespace Galdaria.Common.Portable.Environment
{
    /// <summary>Marks a class whose steps are logged (LogInfo).</summary>
    public interface ILoggable
    {
    }
}
