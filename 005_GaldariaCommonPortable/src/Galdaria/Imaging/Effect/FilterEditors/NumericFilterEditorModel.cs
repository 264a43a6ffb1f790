/*
 * Describes a numeric editor for one filter property, named in ValuePropertyName, with its
 * minimum, maximum, label, icon, description and sort priority. The filter descriptions build
 * these through their static editor members.
 */
using ProtoBuf;

namespace Galdaria.Imaging.Effect.FilterEditors
{
    [ProtoContract]
    public class NumericFilterEditorModel : IFilterEditorModel
    {
        [ProtoMember(1)]
        public string Icon { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public float Minimum { get; set; }

        [ProtoMember(4)]
        public float Maximum { get; set; }

        [ProtoMember(5)]
        public string Description { get; set; }

        [ProtoMember(6)]
        public string ValuePropertyName { get; set; }

        [ProtoMember(7)]
        public int Priority { get; set; }

        /// <summary>
        /// Minimum and Maximum are stored as given, and the label may be left null.
        /// </summary>
        public NumericFilterEditorModel(float minimum, float maximum, string valuePropertyName, string name = null)
        {
            Minimum = minimum;
            Maximum = maximum;
            ValuePropertyName = valuePropertyName;
            Name = name;
        }

        public NumericFilterEditorModel() { }
    }
}
