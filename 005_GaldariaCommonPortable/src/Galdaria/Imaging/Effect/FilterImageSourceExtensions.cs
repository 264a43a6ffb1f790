using Galdaria.Imaging.Effect.Filter;

namespace Galdaria.Imaging.Effect
{
	public static class FilterImageSourceExtensions
	{
		/// <summary>
		/// Feeds <paramref name="source"/> into <paramref name="next"/> and returns <paramref name="next"/>, so chains read left to right.
		/// </summary>
		public static T Concat<T>(this IFilterImageSource source, T next) where T : ISingleFilterImageConsumer
		{
			// Any earlier Source of next is replaced. original.Concat(brightness).Concat(contrast)
			// feeds the original into brightness and brightness into contrast.
			next.Source = source;
			return next;
		}

		/// <summary>
		/// Names the chain that ends in <paramref name="output"/> as a filter of <paramref name="groupName"/>.
		/// </summary>
		public static FilterDescription CreateFilter(this IFilterImageSource output, string name, string groupName)
		{
			// The chain is not copied; later changes to its steps show in the filter.
			return new FilterDescription(name, groupName, output);
		}
	}
}
