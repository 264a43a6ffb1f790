/*
 * Width and height pair whose ratio is computed fresh on each read.
 */
namespace Phototastic.Common.PikaFrame
{
    public class PikaframeAspectRatio
    {
        #region Public properties

        public float Aspect
        {
            // Float division, so a zero Height yields infinity or NaN rather than an exception.
            get { return Width / Height; }
        }

        public float Width { get; set; }

        public float Height { get; set; }

        #endregion
    }
}
