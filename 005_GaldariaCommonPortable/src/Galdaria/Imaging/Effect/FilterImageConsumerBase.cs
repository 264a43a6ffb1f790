/*
 * The base of every filter step that has one input: a step holds the source that feeds it and the
 * editor models of its controls, while each subclass gives its display name, whether it changes
 * the image and how it returns to neutral. Protobuf-net stores a step under its subclass's
 * ProtoInclude tag, so a chain saved as nested Source members reads back with each step's concrete
 * type. The tags 101 to 122 are part of the stored format: changing or reusing one breaks reading
 * chains saved before.
 */
using System.Collections.Generic;
using Galdaria.Imaging.Effect.Filter;
using Galdaria.Imaging.Effect.FilterEditors;
using ProtoBuf;
using HighPassFilterDescription = Galdaria.Common.Portable.Imaging.Effect.Filter.HighPassFilterDescription;
using TableTransfer3DEffectDescription = Galdaria.Common.Portable.Imaging.Effect.Filter.TableTransfer3DEffectDescription;

namespace Galdaria.Imaging.Effect
{
	/// <summary>
	/// A filter step that takes the image of its <see cref="Source"/> and changes it.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(101, typeof(BrightnessFilterDescription))]
	[ProtoInclude(102, typeof(ContrastFilterDescription))]
	[ProtoInclude(103, typeof(CurvesFilterDescription))]
	[ProtoInclude(104, typeof(ExposureFilterDescription))]
	[ProtoInclude(105, typeof(GaussianBlurFilterDescription))]
	[ProtoInclude(106, typeof(GrayScaleFilterDescription))]
	[ProtoInclude(107, typeof(HueFilterDescription))]
	[ProtoInclude(108, typeof(InvertFilterDescription))]
	[ProtoInclude(109, typeof(MorphologyFilterDescription))]
	[ProtoInclude(110, typeof(NoiseReductionFilterDescription))]
	[ProtoInclude(111, typeof(PostProcessingFilterDescription))]
	[ProtoInclude(112, typeof(PosterizeFilterDescription))]
	[ProtoInclude(113, typeof(SaturationFilterDescription))]
	[ProtoInclude(114, typeof(ScaleFilterDescription))]
	[ProtoInclude(115, typeof(SepiaFilterDescription))]
	[ProtoInclude(116, typeof(SharpenFilterDescription))]
	[ProtoInclude(117, typeof(StraightenFilterDescription))]
	[ProtoInclude(118, typeof(TemperatureAndTintFilterDescription))]
	[ProtoInclude(119, typeof(TileFilterDescription))]
	[ProtoInclude(120, typeof(VignetteFilterDescription))]
	[ProtoInclude(121, typeof(HighPassFilterDescription))]
	[ProtoInclude(122, typeof(TableTransfer3DEffectDescription))]
	public abstract class FilterImageConsumerBase : ISingleFilterImageConsumer
	{
		/// <summary>
		/// Chains are linked backwards: each step points to its input, and the chain starts at an
		/// IFilterImage, which has no Source; Concat sets this member.
		/// </summary>
		[ProtoMember(1)]
		public IFilterImageSource Source { get; set; }

		/// <summary>
		/// Each editor is stored with its concrete type through the ProtoInclude tags of
		/// IFilterEditorModel.
		/// </summary>
		[ProtoMember(2)]
		public List<IFilterEditorModel> Editors { get; set; }

		public abstract string Name { get; }

		public abstract bool IsOn { get; }

		public abstract void Reset();
	}
}
