using ProtoBuf;

using Galdaria.Imaging.Curves;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    /// <summary>
    /// Maps the colour channels through the curves of a .crv or .acv file; <see cref="Curve"/> holds them once read.
    /// </summary>
    [ProtoContract]
    public class CurvesFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember(1)]
        public string CurveFileName { get; set; }

        /// <summary>
        /// This is not a proto member, so after reading only CurveFileName is left and the curve
        /// has to be loaded again.
        /// </summary>
        public Curve Curve { get; set; }

        public override string Name
        {
            get { return AppResources.Curves; }
        }

        public override bool IsOn
        {
            // On as soon as either the file name or a loaded curve is set.
            get { return CurveFileName != null || Curve != null; }
        }

        public CurvesFilterDescription(string curveFileName)
        {
            CurveFileName = curveFileName;
        }

        public CurvesFilterDescription() { }

        /// <summary>
        /// Because nothing is cleared, a filter with a file name stays on after Reset.
        /// </summary>
        public override void Reset()
        { /* the curve comes from its file, nothing to reset */ }
    }
}
