namespace Phototastic.Common.Annotations
{
    /// <summary>
    /// Specifies the condition type for a method that provides assertion logic.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicates that the marked method is assertion method, i.e. it halts the control flow if one of the conditions is satisfied.
        /// To set the condition, mark one of the parameters with <see cref="AssertionConditionAttribute"/> attribute
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// Indicates that the marked method is assertion method, i.e. it halts the control flow if one of the conditions is satisfied.
        /// To set the condition, mark one of the parameters with <see cref="AssertionConditionAttribute"/> attribute
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Indicates that the marked method is assertion method, i.e. it halts the control flow if one of the conditions is satisfied.
        /// To set the condition, mark one of the parameters with <see cref="AssertionConditionAttribute"/> attribute
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Indicates that the marked method is assertion method, i.e. it halts the control flow if one of the conditions is satisfied.
        /// To set the condition, mark one of the parameters with <see cref="AssertionConditionAttribute"/> attribute
        /// </summary>
        IS_NOT_NULL = 3,
    }
}
