namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    /// <summary>Reads objects from text.</summary>
    public interface IFromStringDeserializer : IDeserializer<string>
    {
    }
}
