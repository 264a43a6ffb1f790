using System;

namespace Phototastic.Common.Annotations
{
    /// <summary>
    /// Specifies type of the collection's items modification.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// Method does not change collection contents.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Method just reads the collection items (enumeration, any).
        /// This flag could be omitted (i.e. it is default behavior).
        /// </summary>
        Read = 0x01,

        /// <summary>
        /// Method does change content of the collection (add, insert items, clear collection)
        /// </summary>
        ModifyExistingContent = 0x02,

        /// <summary>
        /// Method could add (or remove) items from the collection
        /// </summary>
        UpdatedContent = 0x06,
      }
}
