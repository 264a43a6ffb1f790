/*
 * Settable data holder pairing an Id and url string with a found flag.
 */
namespace Phototastic.Common.PikaFrame
{
    public class PikaFrameServerResponse
    {
        #region Public properties

        public string Id { get; set; }

        public string url { get; set; }

        public bool IsFrameFound { get; set; }

        #endregion
    }
}
