/*
 * Stands for the unmodified input image as a filter source. It has no settings and always counts
 * as on.
 */
using ProtoBuf;


namespace Galdaria.Imaging.Effect.Filter
{
    [ProtoContract]
    public class OriginalImageFilterSource
        : IFilterImage, IFilterImageSource
    {
        public string Name { get; }

        public bool IsOn
        {
            get { return true; }
        }

        public void Reset () { }
    }
}
