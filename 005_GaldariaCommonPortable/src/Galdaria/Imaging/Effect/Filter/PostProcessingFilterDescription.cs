/*
 * Describes a post-processing pass controlled by one intensity value, with a remembered default
 * that Reset restores. GetWithIntensity builds a ready instance whose current and default
 * intensity match, and attaches one numeric editor bound to Intensity over 0 to 1 with priority
 * 100.
 */
using ProtoBuf;

using System.Collections.Generic;
using Galdaria.Common.Portable.Resources;
using Galdaria.Imaging.Effect.FilterEditors;

namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class PostProcessingFilterDescription
        : FilterImageConsumerBase
    {
        [ProtoMember (4)]
        public float Intensity { get; set; }

        [ProtoMember(5)]
        public float DefaultIntensity { get; set; } = 1;

        public override string Name
        {
            get { return AppResources.Intensity; }
        }

        public override bool IsOn
        {
            // On means any intensity other than 1, whatever the default is. With
            // GetWithIntensity(0.5) the filter is on at once and stays on after Reset.
            get { return Intensity != 1; }
        }

        public static PostProcessingFilterDescription GetWithIntensity (float intensity = 1)
        {
            PostProcessingFilterDescription filter = new PostProcessingFilterDescription ()
            {
                Intensity = intensity,
                DefaultIntensity = intensity,
                Editors = new List<IFilterEditorModel>
                {
                    new NumericFilterEditorModel (0, 1, nameof ( Intensity ) )
                    {
                        Name = AppResources.Intensity,
                        Priority = 100
                    }
                }
            };

            return filter;
        }

        public PostProcessingFilterDescription () { }

        public override void Reset ()
        {
            Intensity = DefaultIntensity;
        }
    }
}
