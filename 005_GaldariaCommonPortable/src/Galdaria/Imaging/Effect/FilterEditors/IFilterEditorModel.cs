using ProtoBuf;

namespace Galdaria.Imaging.Effect.FilterEditors
{
    /// <summary>
    /// Describes a control that edits one value of a filter.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(BooleanFilterEditorModel))]
    [ProtoInclude(102, typeof(ColorFilterEditorModel))]
    [ProtoInclude(103, typeof(CurveFilterEditorModel))]
    [ProtoInclude(104, typeof(NumericFilterEditorModel))]
    public interface IFilterEditorModel
    {
    }
}
