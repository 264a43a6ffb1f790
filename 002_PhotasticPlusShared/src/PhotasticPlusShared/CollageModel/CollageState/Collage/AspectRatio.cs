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
        TwitterTweet
    }
}
