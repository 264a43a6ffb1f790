/*
 * Holds per-channel tone curves both as control-point lists and as 256-entry byte lookup tables,
 * and builds the tables from the points. InterpolateControlPoints takes the Rgb, R, G and B lists
 * in that order, runs each through Spline.Interpolate, and writes the matching table, so all four
 * lists must be set and non-empty before the call. CrvFileReader and CrvFileWriter work only with
 * the tables, so the tables can be filled from a file without any points.
 */
using System.Collections.Generic;
using System.Linq;


using ProtoBuf;

using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Imaging.Curves
{
    [ProtoContract]
    public class CurvePoint
    {
        public CurvePoint (float x, float y)
        {
            X = x;
            Y = y;
        }

        public CurvePoint () { }

        /// <summary>
        /// Only Position is serialized. X and Y are views onto it, and each setter rebuilds
        /// Position from the new value and the other coordinate.
        /// </summary>
        [ProtoMember(1)]
        public PointF Position { get; set; }

        public float X
        {
            get { return Position.X; }
            set { Position = new PointF (value, Position.Y); }
        }

        public float Y
        {
            get { return Position.Y; }
            set { Position = new PointF (Position.X, value); }
        }
    }

    public class Curve
    {
        public Curve ()
        {
            RgbLut = new byte [ 256 ];
            RLut = new byte [ 256 ];
            GLut = new byte [ 256 ];
            BLut = new byte [ 256 ];
        }

        public List<CurvePoint> R { get; set; }
        public List<CurvePoint> G { get; set; }
        public List<CurvePoint> B { get; set; }
        public List<CurvePoint> Rgb { get; set; }

        public byte [ ] RgbLut { get; set; }
        public byte [ ] RLut { get; set; }
        public byte [ ] GLut { get; set; }
        public byte [ ] BLut { get; set; }

        /// <summary>
        /// For each channel, entries below the first point's X take the first Y, and entries from
        /// the last point's X up to 255 take the last Y. The spline output then overwrites the span
        /// in between.
        /// </summary>
        public void InterpolateControlPoints ()
        {
            for ( int i = 0; i < 4; i++ )
            {
                List<CurvePoint> points = null;

                if ( i == 0 ) points = Rgb;
                if ( i == 1 ) points = R;
                if ( i == 2 ) points = G;
                if ( i == 3 ) points = B;

                List<PointF> spline = Spline.Interpolate ( points.Select ( c => c.Position ).ToList () );

                byte[] lut = RgbLut;

                if ( i == 1 ) lut = RLut;
                if ( i == 2 ) lut = GLut;
                if ( i == 3 ) lut = BLut;

                // Fill down
                for ( int j = 0; j < points [ 0 ].X && j < lut.Length; j++ )
                    lut [ j ] = Clamp ( points [ 0 ].Y );

                // Fill up
                for ( int j = ( byte ) points [ points.Count - 1 ].X; j < 256; j++ )
                    lut [ j ] = Clamp ( points [ points.Count - 1 ].Y );

                for ( int j = 0; j < spline.Count; j++ )
                {
                    // The spline has one entry per integer X starting at the first point, so entry
                    // j belongs at the first X plus j. With a first point at X 10, spline[0] lands
                    // in lut[10].
                    int index = ( int ) points [ 0 ].X + j;
                    if ( index >= 0 && index < lut.Length )
                        lut [ index ] = Clamp ( spline [ j ].Y );
                }
            }
        }

        /// <summary>
        /// Clamps to 0..255, then the cast truncates: 300 gives 255, -5 gives 0 and 12.7 gives 12.
        /// </summary>
        public static byte Clamp ( float n )
        {
            if ( n < 0 ) n = 0;
            if ( n > 255 ) n = 255;

            return ( byte ) n;
        }
    }
}
