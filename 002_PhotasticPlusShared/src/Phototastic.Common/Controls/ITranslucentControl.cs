/*
 * Opacity refresh plus a timed fade toward an optional target opacity.
 */
using System;

namespace Phototastic.Common.Controls
{
    public interface ITranslucentControl
    {
        void UpdateOpacity();
        void Fade(float? targetOpacity, TimeSpan fadeTime);
    }
}
