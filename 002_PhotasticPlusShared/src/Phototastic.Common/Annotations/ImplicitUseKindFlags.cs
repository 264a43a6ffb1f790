using System;

namespace Phototastic.Common.Annotations
{
    /// <summary>
    ///   Specify what is considered to be used implicitly when marking
    ///   type or member with <seealso cref="UsedImplicitlyAttribute" /> or <seealso cref="MeansImplicitUseAttribute" />.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>Basic behavior by default</summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>Only entity marked with attribute considered used</summary>
        Access = 1,

        /// <summary>Indicates implicit assignment to a member</summary>
        Assign = 2,

        /// <summary>
        ///   Indicates implicit instantiation of a type with fixed constructor signature.
        ///   That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>Indicates implicit instantiation of a type</summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
