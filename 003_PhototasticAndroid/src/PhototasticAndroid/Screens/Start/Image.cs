/*
 * Immutable value pairing an image's file path with the timestamp used to order images newest
 * first.
 */
namespace PhototasticAndroid.Screens.Start
{
    public struct Image
    {
        public Image(long timestamp, string absolutePath)
        {
            Timestamp = timestamp;
            AbsolutePath = absolutePath;
        }

        public long Timestamp { get; }

        public string AbsolutePath { get; }
    }
}
