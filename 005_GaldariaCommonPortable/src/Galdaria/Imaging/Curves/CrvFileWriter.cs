/*
 * Writes a Curve's four lookup tables from the start of the stream, one byte at a time, in the
 * order red, green, blue, then combined RGB, which is the order CrvFileReader reads them.
 */
using System.IO;
using System.Linq;


using Galdaria;
using Galdaria.Imaging.Curves;

namespace Galdaria.Imaging.Curves
{
    public class CrvFileWriter
    {
        public static void WriteCrvFile(Curve curve, Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);

            // Disposing the BinaryWriter also closes the stream it wraps, so the caller cannot use
            // it afterwards.
            using (BinaryWriter bw = new BinaryWriter(stream))
            {
                curve.RLut.ToList().ForEach(c => bw.Write(c));
                curve.GLut.ToList().ForEach(c => bw.Write(c));
                curve.BLut.ToList().ForEach(c => bw.Write(c));
                curve.RgbLut.ToList().ForEach(c => bw.Write(c));
            }
        }
    }
}
