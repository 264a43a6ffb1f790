/*
 * Describes a straightening rotation held as one angle. It always counts as on, even at 0, and
 * Reset sets the angle back to 0.
 */
using ProtoBuf;

using System;

using Galdaria.Imaging.Effect.FilterEditors;
using Galdaria.Common.Portable.Resources;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class StraightenFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (1)]
        public float Angle { get; set; }

        public override string Name
        {
            get
            {
                return AppResources.Straighten;
            }
        }

        public override bool IsOn
        {
            get { return true; }
        }

        public StraightenFilterDescription (float angle)
        {
            Angle = angle;
        }

        public StraightenFilterDescription () { }

        public override void Reset ()
        {
            Angle = 0;
        }

        /// <summary>
        /// The editor spans -π/4 to π/4, about -0.785 to 0.785, bound to Angle under the Rotation
        /// label.
        /// </summary>
        public static NumericFilterEditorModel CreateDefaultEditor ()
        {
            return new NumericFilterEditorModel (-(float) Math.PI / 4, (float) Math.PI / 4, nameof ( Angle ),
                AppResources.Rotation);
        }
    }
}
