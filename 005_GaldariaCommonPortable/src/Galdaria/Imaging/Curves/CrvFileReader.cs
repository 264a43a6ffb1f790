/*
 * Fills a new Curve's four 256-byte lookup tables straight from the stream, in the order red,
 * green, blue, then combined RGB, which is the order CrvFileWriter writes them.
 */
using System.IO;

using Galdaria;
using Galdaria.Imaging.Curves;

namespace Galdaria.Imaging.Curves
{
    public class CrvFileReader
    {
        public static Curve ReadCrvFile(Stream stream)
        {
            Curve curve = new Curve();

            for (int i = 0; i < 4; i++)
            {
                byte[] lut = curve.RLut;

                if (i == 1) lut = curve.GLut;
                if (i == 2) lut = curve.BLut;
                if (i == 3) lut = curve.RgbLut;

                stream.Read(lut, 0, lut.Length);
            }

            return curve;
        }
    }
}
