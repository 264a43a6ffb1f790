namespace Phototastic.Common
{
    /// <summary>
    /// Quality of an exported collage image: the length in pixels of the image's longer side.
    /// </summary>
    public enum OutputQuality
    {
        Low = 1024,
        Medium = 2048,
        High = 3072
    }
}
