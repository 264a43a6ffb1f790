namespace Galdaria.Common.Platform.DebugLog
{
    /// <summary>Marks a class whose steps are written to the debug log (LogInfo extensions).</summary>
    public interface ILoggable
    {
    }

    /// <summary>Marks a class whose steps are logged under the name of <typeparamref name="T"/>.</summary>
    public interface ILoggable<T>
    {
    }

    /// <summary>Marks a class whose LogInfo calls are switched off.</summary>
    public interface INotLoggable
    {
    }
}
