/*
 * Describes nine-patch stretch regions as a segment on each edge, and converts them into margins
 * for a given size.
 */
using Newtonsoft.Json;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.InAppStore.Assets
{
    [ProtoContract]
    public class NinePatchSegment
    {
		[ProtoMember(1)]
        public float Start { get; set; }

		[ProtoMember(2)]
        public float End { get; set; }
        
		/// <summary>
		/// Negative when End lies before Start.
		/// </summary>
		public float Width { get { return End - Start; } }

		public NinePatchSegment()
		{
		}

        public NinePatchSegment(float start, float end)
        {
            this.Start = start;
            this.End = end;
        }
    }

    [ProtoContract]
    public class NinePatchSpec
    {
		[ProtoMember(1)]
        public NinePatchSegment Top { get; set; }

		[ProtoMember(2)]
        public NinePatchSegment Right { get; set; }

		[ProtoMember(3)]
        public NinePatchSegment Bottom { get; set; }

		[ProtoMember(4)]
        public NinePatchSegment Left { get; set; }

        #region Tile Size Calculation

        /// <summary>
        /// Segments are treated as fractions of the image. Horizontal margins come from Bottom and
        /// vertical ones from Right, so Bottom 0.2 to 0.9 at w 100 gives a left margin of 20 and a
        /// right margin of 10.
        /// </summary>
        public float GetLeftMargin(float w)    { return Bottom.Start * w; }
        public float GetTopMargin(float h)     { return Right.Start * h;  }
        public float GetRightMargin(float w)   { return (1 - Bottom.End) * w; }
        public float GetBottomMargin(float h)  { return (1 - Right.End) * h;  }

        #endregion
    }

    [ProtoContract]
    public class NinePatchAsset : ImageAsset
    {
		[ProtoMember(1)]
        public NinePatchSpec NinePatch { get; set; }
    }
}
