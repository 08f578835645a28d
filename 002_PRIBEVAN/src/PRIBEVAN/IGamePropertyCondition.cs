using Newtonsoft.Json;

namespace PRIBEVAN
{
    /// <summary>
    /// Represents a stored condition value.
    /// Warning: This is a tricky condition to use because we cannot serialise
    /// the property value, meaning that by-reference will fail to work as expected.
    /// </summary>
    public interface IGamePropertyCondition : IGameProperty, ICondition
    {
        /// <summary>
        /// Gets the operator.
        /// </summary>
        /// <value>The operator.</value>
        [ JsonProperty( Order = -2 ) ]
        ConditionalOperator Operator { get; }
    }
}
