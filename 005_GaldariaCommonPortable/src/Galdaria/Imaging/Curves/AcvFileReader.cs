using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Imaging.Curves
{
    public class AcvFileReader
    {
        /// <summary>
        /// Reads a 16-bit value and swaps its two bytes, so big-endian file data comes out right
        /// from the little-endian BinaryReader. For example, bytes 00 05 read as 0x0500 and are
        /// swapped to 5. The masks keep the result in 0..65535.
        /// </summary>
        private static int ReadSwapped(BinaryReader br)
        {
            int value = br.ReadInt16();
            return ((((value >> 8) & 0xFF) | ((value & 0xFF) << 8)));
        }

        /// <summary>
        /// Load the ACV curve file format
        /// Useful reference links:
        ///     http://www.adobe.com/devnet-apps/photoshop/fileformatashtml/#50577411_pgfId-1070626
        ///     http://www.codeproject.com/Articles/359199/BitmapEffects-extending-NET-WPF-s-bitmap-manipulat
        /// </summary>
        /// <param name="acvFileStream"></param>
        /// <returns></returns>
        public static Curve ReadControlPoints (System.IO.Stream acvFileStream)
        {
            // Reading always starts at the file header, whatever the stream position, so the
            // stream must be seekable.
            acvFileStream.Seek(0, SeekOrigin.Begin);

            // curveCount is checked against this length, so at most five curves are read. Slots
            // past the curves read stay null.
            List<CurvePoint>[] aResults = new List<CurvePoint>[5];

            Curve results;

            // Disposing the reader also closes the caller's stream.
            using (BinaryReader br = new BinaryReader (acvFileStream))
            {
                // Version is stored on the minor byte of a short
                int version = br.ReadInt16 ();

                // Curves stored on the minor byte of a short
                int curveCount = ReadSwapped(br);

                // A file with zero curves is rejected here.
                if (curveCount < 1 || curveCount > aResults.Length)
                    throw new InvalidDataException ("Unsupported number of curves in ACV file.");

                for ( int i = 0; i < curveCount; i++ )
                {
                    // The amount of points
                    int pointCount = ReadSwapped(br);

                    if (pointCount < 1)
                        throw new InvalidDataException ("ACV curve has no control points.");
                
                    aResults [ i ] = new List<CurvePoint> ();

                    // Fill up all the points
                    for (int i2 = 0; i2 < pointCount; i2++)
                    {
                        // Output = Y, Input = X
                        int y = ReadSwapped(br);
                        int x = ReadSwapped(br);

                        // Inputs above 255 would index past the 256-entry tables. Outputs are not
                        // checked here; Clamp limits them when the tables are built.
                        if (x > 255)
                            throw new InvalidDataException ("ACV control point input is out of range.");

                        aResults [ i ].Add (new CurvePoint (x, y));
                    }
                }
            }

            results = new Curve ()
            {
                Rgb = aResults [ 0 ],
                R = aResults [ 1 ],
                G = aResults [ 2 ],
                B = aResults [ 3 ],
            };

            // Some ACV files have only one curve. This means that no new control points
            // were added between the start and endpoint. When this is the case we need
            // to fill it up with the RGB channel.
            if (results.R == null || results.Rgb.Count > results.R.Count)
                results.R = results.Rgb.ToList ();

            if (results.G == null || results.Rgb.Count > results.G.Count)
                results.G = results.Rgb.ToList ();

            if (results.B == null || results.Rgb.Count > results.B.Count)
                results.B = results.Rgb.ToList ();

            // Builds the four 256-entry tables from the control points. Every list must be
            // non-null by now.
            results.InterpolateControlPoints ();

            return results;
        }
    }
}
