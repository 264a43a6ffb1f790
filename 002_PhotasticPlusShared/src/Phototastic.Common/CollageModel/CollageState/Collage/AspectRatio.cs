/*
 * Canvas aspect-ratio choices: generic ratios first, then social-media formats, then more portrait
 * and landscape options, numbered implicitly from zero. Inserting a member before the aliases
 * shifts every later value.
 */
namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    public enum AspectRatio
    {
        Aspect1To1,
        Aspect4To3,
        Aspect3To4,
        Aspect16To9,
        Aspect9To16,
        Aspect2To1,
        Aspect1To2,
        Aspect3To2,
        Aspect2To3,

        FacebookCover,
        FacebookProfile,
        FacebookTimeLine,
        Instagram,
        InstagramHorizontal,
        InstagramVertical,
        TwitterCover,
        TwitterTweet,

        FacebookEvent,
        InstagramStory,
        InstagramProfile,
        Portrait4_5,
        Portrait3_5,
        Landscape10_8,
        Landscape5_3,

        /// <summary>
        /// From here on every name is an alias of an earlier value, so Square equals Aspect1To1 and
        /// a switch cannot list both as separate cases.
        /// </summary>
        Square = Aspect1To1,
        Portrait3_4 = Aspect3To4,
        Portrait9_16 = Aspect9To16,
        Landscape4_3 = Aspect4To3,
        Landscape16_9 = Aspect16To9,
        FacebookTimeline = FacebookTimeLine,
        FacebookThumbnail = FacebookProfile,
        TwitterHeader = TwitterCover,
        TwitterCard = TwitterTweet,
        InstagramPost = Instagram
    }
}
