namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    /// <summary>Serializes objects to text.</summary>
    public interface IToStringSerializer : ISerializer<string>
    {
    }
}
