/*
 * Maps each AspectRatio member to its numeric width-to-height ratio and to a display label (either
 * a literal "w:h" string or a localized AppResources text), and maps a float ratio back to the
 * closest member. The reverse lookup and GetMaxSizeWithAspect both call the enum-to-double switch,
 * so a member with no case there throws ArgumentOutOfRangeException in them too.
 * GetMaxSizeWithAspect turns a ratio into the largest size whose longer side equals a given
 * maximum.
 */
using System;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.Extensions;
using Phototastic.Common.Resources;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common.Extensions {
  public static class AspectRatioExtensions {

    /// <summary>
    /// Returns width divided by height; several members share 1.0, and InstagramStory and
    /// Aspect9To16 share 9/16. The float literals are widened to double, so 1.91f comes back as a
    /// value very close to, but not exactly, 1.91.
    /// </summary>
    public static double GetAspect(this AspectRatio aspect) {
      switch (aspect) {
        case AspectRatio.Aspect1To1:
        case AspectRatio.FacebookProfile:
        case AspectRatio.FacebookTimeLine:
        case AspectRatio.Instagram:
        case AspectRatio.TwitterTweet:
        case AspectRatio.InstagramProfile:
          return 1f;
        case AspectRatio.FacebookEvent:
          return 1.91f;
        case AspectRatio.InstagramStory:
          return 9 / 16d;
        case AspectRatio.Portrait4_5:
          return 4 / 5d;
        case AspectRatio.Portrait3_5:
          return 3 / 5d;
        case AspectRatio.Landscape10_8:
          return 10 / 8d;
        case AspectRatio.Landscape5_3:
          return 5 / 3d;
        case AspectRatio.InstagramHorizontal:
            return 1.908f;
        case AspectRatio.InstagramVertical:
            return 0.8f;
        case AspectRatio.TwitterCover:
          return 3f;
        case AspectRatio.FacebookCover:
          return 2.171f;
        case AspectRatio.Aspect4To3:
          return 4 / 3d;
        case AspectRatio.Aspect3To4:
          return 3 / 4d;
        case AspectRatio.Aspect16To9:
          return 16 / 9d;
        case AspectRatio.Aspect9To16:
          return 9 / 16d;
        case AspectRatio.Aspect2To1:
          return 2f;
        case AspectRatio.Aspect1To2:
          return 1 / 2f;
        case AspectRatio.Aspect3To2:
          return 3 / 2f;
        case AspectRatio.Aspect2To3:
          return 2 / 3d;
        default:
          throw new ArgumentOutOfRangeException(nameof(aspect));
      }
    }

    /// <summary>
    /// Builds every (member, ratio) pair and keeps the member whose ratio is nearest to the
    /// argument. For example, 1.9 is 0.008 from InstagramHorizontal (1.908) and 0.01 from
    /// FacebookEvent (1.91), so it returns InstagramHorizontal. Members that share a ratio cannot
    /// be told apart here, so only one of them is returned.
    /// </summary>
    public static AspectRatio GetAspect(this float aspect) {
      // Enumerating the enum means a new member is picked up automatically, but it must also get a
      // case in the double-returning GetAspect or this call throws.
      var array = (AspectRatio[]) Enum.GetValues(typeof(AspectRatio));
      var valueAspectTuples = array.Select(a => new Tuple<AspectRatio, double>(a, a.GetAspect()));
      return valueAspectTuples.MinBy(a => Math.Abs(a.Item2 - aspect)).Item1;
    }

    /// <summary>
    /// Platform-specific members return localized texts rather than ratios, and different members
    /// can share a text: both covers give Cover, and both profiles give Profile.
    /// </summary>
    public static string GetAspectString(this AspectRatio aspect) {
      switch (aspect) {
        case AspectRatio.Aspect1To1:
          return "1:1";
        case AspectRatio.Aspect4To3:
          return "4:3";
        case AspectRatio.Aspect3To4:
          return "3:4";
        case AspectRatio.Aspect16To9:
          return "16:9";
        case AspectRatio.Aspect9To16:
          return "9:16";
        case AspectRatio.Aspect2To1:
          return "2:1";
        case AspectRatio.Aspect1To2:
          return "1:2";
        case AspectRatio.Aspect3To2:
          return "3:2";
        case AspectRatio.Aspect2To3:
          return "2:3";
        case AspectRatio.FacebookTimeLine:
          return AppResources.Timeline;
        case AspectRatio.FacebookProfile:
          return AppResources.Profile;
        case AspectRatio.FacebookCover:
          return AppResources.Cover;
        case AspectRatio.TwitterTweet:
          return AppResources.Tweet;
        case AspectRatio.TwitterCover:
          return AppResources.Cover;
        case AspectRatio.Instagram:
          return AppResources.Square;
        case AspectRatio.InstagramHorizontal:
          return AppResources.Horizontal;
        case AspectRatio.InstagramVertical:
          return AppResources.Vertical;
        case AspectRatio.InstagramProfile:
          return AppResources.Profile;
        case AspectRatio.InstagramStory:
          return AppResources.Story;
        case AspectRatio.FacebookEvent:
          return AppResources.Event;
        case AspectRatio.Portrait4_5:
          return "4:5";
        case AspectRatio.Portrait3_5:
          return "3:5";
        case AspectRatio.Landscape10_8:
          return "10:8";
        case AspectRatio.Landscape5_3:
          return "5:3";
        default:
          throw new ArgumentOutOfRangeException(nameof(aspect));
      }
    }
    
    /// <summary>
    /// Returns any of the five known names unchanged and an empty string for any other input,
    /// including differing case.
    /// </summary>
    public static string GetAspectDrawableString(this string aspect) {
      switch (aspect) {
        case "portrait":
          return "portrait";
        case "landscape":
          return "landscape";
        case "facebook":
          return "facebook";
        case "instagram":
          return "instagram";
        case "twitter":
          return "twitter";
        default:
          return "";
      }
    }

    public static Size2F GetMaxSizeWithAspect(this AspectRatio aspect, double maxSize) {
      var gotAspect = aspect.GetAspect();
      return GetMaxSizeWithAspect(maxSize, gotAspect);
    }

    /// <summary>
    /// The longer side gets maxSize. With 1000 and 16/9, the result is 1000 x 562.5; with 1000 and
    /// 0.8, it is 800 x 1000. A ratio of exactly 1 takes the second branch and gives 1000 x 1000.
    /// </summary>
    public static Size2F GetMaxSizeWithAspect(double maxSize, double aspectRatio) {
      return aspectRatio > 1
        ? new Size2F(maxSize, maxSize / aspectRatio)
        : new Size2F(maxSize * aspectRatio, maxSize);
    }
  }
}
