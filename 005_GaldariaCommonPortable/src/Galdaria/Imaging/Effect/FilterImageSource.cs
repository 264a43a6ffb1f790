/*
 * Declares a protobuf-serializable hierarchy of filter image sources. Consumers carry a list of
 * editor models, and single consumers also point to one upstream source, so instances can form a
 * chain.
 */
using ProtoBuf;
using System.Collections.Generic;
using Galdaria.Imaging.Effect.FilterEditors;

namespace Galdaria.Imaging.Effect
{
	/// <summary>
	/// Tags 101 and 102 here, and 301 below, select the subtype when deserializing.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(101, typeof(IFilterImage))]
	[ProtoInclude(102, typeof(IFilterImageConsumer))]
	public interface IFilterImageSource
	{
		string Name { get; }
		bool IsOn { get; }
		void Reset();
	}

	[ProtoContract]
	public interface IFilterImageConsumer : IFilterImageSource
	{
		[ProtoMember(1)]
		List<IFilterEditorModel> Editors { get; set; }
	}

	[ProtoContract]
	[ProtoInclude(301, typeof(FilterImageConsumerBase))]
	public interface ISingleFilterImageConsumer : IFilterImageConsumer, IFilterImageSource
	{
		[ProtoMember(1)]
		IFilterImageSource Source { get; set; }
	}
}
