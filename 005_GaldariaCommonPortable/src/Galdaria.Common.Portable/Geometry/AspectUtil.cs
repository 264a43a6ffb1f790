namespace Galdaria.Common.Portable.Geometry
{
    public static class AspectUtil
    {
        /// <summary>
        /// The size with the given aspect (width / height) whose shorter side is <paramref name="minSize"/>.
        /// </summary>
        public static Size2F GetWithAtLeastThatSize(float aspect, float minSize)
        {
            return aspect >= 1
                ? new Size2F(minSize * aspect, minSize)
                : new Size2F(minSize, minSize / aspect);
        }
    }
}
