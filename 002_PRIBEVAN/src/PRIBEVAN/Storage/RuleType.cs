namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Atomic is the first member, so it is the default when none is set.
    /// </summary>
    public enum RuleType
    {
        /// <summary>
        /// This is a basic type, most commonly used in 99% of cases.
        /// </summary>
        Atomic,

        /// <summary>
        /// This is a rule which is a 'innate' composition of other atomic rules. The deserializer
        /// will only load these rules through its sub-atomic components. If any sub rule is not found
        /// the rule will be considered invalid, but will otherwise be loaded as expected. 
        /// </summary>
        Composite,

        /// <summary>
        /// This is a template rule, meaning it will not be loaded directly. Instead, it is just designed
        /// to aid in the construction of Composite or other Template rules.
        /// </summary>
        Template
    }
}
