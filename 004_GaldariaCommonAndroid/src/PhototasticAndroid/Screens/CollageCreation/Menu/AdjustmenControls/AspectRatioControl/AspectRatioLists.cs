/*
 * Groups the collage aspect ratios into named families for the aspect ratio menu: two orientation
 * families and three social-media families. The families are exposed through one OrderedDictionary
 * keyed by lowercase strings, so callers can read them by key or by insertion position. In that
 * dictionary instagram comes before twitter, which differs from the order of the fields. Values
 * come back typed as object and need a cast to List<AspectRatio>.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Phototastic.Common.CollageModel.CollageState.Collage;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.AspectRatioControl
{
    public class AspectRatioLists
    {
        /// <summary>
        /// Square heads both the portrait and landscape lists, so index 0 is the same ratio in
        /// either orientation.
        /// </summary>
        private static readonly
        List<AspectRatio> PortraitAspectRatios = new List<AspectRatio>
        {
            AspectRatio.Square,
            AspectRatio.Portrait3_4,
            AspectRatio.Portrait9_16,
            AspectRatio.Portrait4_5,
            AspectRatio.Portrait3_5
        };

        private static readonly
        List<AspectRatio> LandscapeAspectRatios = new List<AspectRatio>
        {
            AspectRatio.Square,
            AspectRatio.Landscape4_3,
            AspectRatio.Landscape16_9,
            AspectRatio.Landscape10_8,
            AspectRatio.Landscape5_3
        };

        private static readonly
        List<AspectRatio> FacebookAspectRatios = new List<AspectRatio>
        {
            AspectRatio.FacebookTimeline,
            AspectRatio.FacebookEvent,
            AspectRatio.FacebookThumbnail
        };

        private static readonly
        List<AspectRatio> TwitterAspectRatios = new List<AspectRatio>
        {
            AspectRatio.TwitterHeader,
            AspectRatio.TwitterCard
        };

        private static readonly
        List<AspectRatio> InstagramAspectRatios = new List<AspectRatio>
        {
            AspectRatio.InstagramStory,
            AspectRatio.InstagramPost,
            AspectRatio.InstagramProfile
        };

        /// <summary>
        /// The entries hold the same list instances declared above, not copies, so a change made
        /// through one path shows through the other.
        /// </summary>
        public static System.Collections.Specialized.OrderedDictionary AspectLists=new OrderedDictionary()
        {
            {"portrait",PortraitAspectRatios},
            {"landscape",LandscapeAspectRatios},
            {"facebook",FacebookAspectRatios},
            {"instagram",InstagramAspectRatios},
            {"twitter",TwitterAspectRatios},
        };
    }
}
