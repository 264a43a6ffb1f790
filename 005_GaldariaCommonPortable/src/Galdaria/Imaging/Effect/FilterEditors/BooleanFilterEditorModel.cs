/*
 * Describes an on/off editor bound by name to a filter property, with label, icon, description and
 * priority. Its protobuf numbers 1, 2, 5, 6 and 7 match those NumericFilterEditorModel uses for
 * the same properties.
 */
using ProtoBuf;

namespace Galdaria.Imaging.Effect.FilterEditors
{
    [ProtoContract]
    public class BooleanFilterEditorModel : IFilterEditorModel
    {
        [ProtoMember(1)]
        public string Icon { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(5)]
        public string Description { get; set; }

        [ProtoMember(6)]
        public string ValuePropertyName { get; set; }

        [ProtoMember(7)]
        public int Priority { get; set; }

        public BooleanFilterEditorModel(string valuePropertyName, string name = null)
        {
            ValuePropertyName = valuePropertyName;
            Name = name;
        }

        public BooleanFilterEditorModel() { }
    }
}
