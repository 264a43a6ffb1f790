using Galdaria.Imaging.Effect.Filter;
using ProtoBuf;

namespace Galdaria.Imaging.Effect
{
	/// <summary>
	/// The start of a filter chain: an image that needs no input (the original photo, an asset, a colour).
	/// </summary>
	[ProtoContract]
	[ProtoInclude(101, typeof(OriginalImageFilterSource))]
	[ProtoInclude(102, typeof(FromAssetFilterImageSource))]
	[ProtoInclude(103, typeof(ColorSourceFilterDescription))]
	public interface IFilterImage : IFilterImageSource
	{
	}
}
