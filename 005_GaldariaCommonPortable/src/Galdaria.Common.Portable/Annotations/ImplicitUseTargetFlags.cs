using System;

namespace Galdaria.Common.Portable.Annotations
{
    /// <summary>
	/// Specify what is considered to be used implicitly when marked
	/// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default equals Itself (1) and WithMembers is 3. A member may refer to one declared
		/// later, so order does not matter here.
		/// </summary>
		Default = Itself,
	
		/// <summary>Members of entity marked with attribute are considered used.</summary>
		Members = 2,
	
		/// <summary> Entity marked with attribute and all its members considered used.</summary>
		WithMembers = Itself | Members,
	
		/// <summary> Entity marked with attribute is considered used.</summary>
		Itself = 1,
	}
}
