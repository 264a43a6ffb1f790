/*
 * Describes a colour-picker editor bound by name to a filter property. Its fields use the same
 * protobuf numbers as the boolean and numeric editor models, with IsRequired set to false on each.
 */
using ProtoBuf;

namespace Galdaria.Imaging.Effect.FilterEditors
{
    [ProtoContract]
    public class ColorFilterEditorModel : IFilterEditorModel
    {
        [ProtoMember(1, IsRequired = false)]
        public string Icon { get; set; }

        [ProtoMember(2, IsRequired = false)]
        public string Name { get; set; }

        [ProtoMember(5, IsRequired = false)]
        public string Description { get; set; }

        [ProtoMember(6, IsRequired = false)]
        public string ValuePropertyName { get; set; }

        [ProtoMember(7, IsRequired = false)]
        public int Priority { get; set; }

        /// <summary>
        /// The label is optional and stays null when omitted, as with the other editor models.
        /// </summary>
        public ColorFilterEditorModel(string valuePropertyName, string name = null)
        {
            ValuePropertyName = valuePropertyName;
            Name = name;
        }

        public ColorFilterEditorModel() { }
    }
}
