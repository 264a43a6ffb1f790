using System;

namespace Phototastic.Common.Annotations
{
    /// <summary>
    /// Values combine bitwise, so WithMembers is 3 (1 | 2). Default has the same value as Itself,
    /// 1, and does not include Members.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Uses entity automatically and all its members are considered used.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Uses entity automatically.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members of the annotated entity are considered as used implicitly (e.g. for marker interfaces)
        /// </summary>
        Members = 2,

        /// <summary>
        /// Marked entity and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
