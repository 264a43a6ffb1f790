namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    /// <summary>Serializes objects to text and reads them back.</summary>
    public interface IStringSerializer : IToStringSerializer, IFromStringDeserializer
    {
    }
}
