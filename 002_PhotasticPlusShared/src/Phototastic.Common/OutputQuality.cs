namespace Phototastic.Common
{
    /// <summary>
    /// Quality of an exported collage image: the length in pixels of the image's longer side.
    /// </summary>
    public enum OutputQuality
    {
        High = 3072
    }
}
