namespace Galdaria.Imaging.Effect.Filter
{
    /// <summary>
    /// A named, ready-made filter: the chain of filter steps that ends in <see cref="OutputFilter"/>.
    /// </summary>
    public class FilterDescription
    {
        public string Name { get; }

        public string GroupName { get; }

        public IFilterImageSource OutputFilter { get; }

        public FilterDescription(string name, string groupName, IFilterImageSource outputFilter)
        {
            Name = name;
            GroupName = groupName;
            OutputFilter = outputFilter;
        }

        /// <summary>
        /// Name "Vintage" in group "Retro" gives "Retro/Vintage"; a null part becomes empty text.
        /// </summary>
        public override string ToString()
        {
            return GroupName + "/" + Name;
        }
    }
}
