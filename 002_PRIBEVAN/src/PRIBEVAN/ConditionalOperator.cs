/*
 * Comparison operators, as used by IGamePropertyCondition.Operator, with None as the zero default.
 */
namespace PRIBEVAN
{
    public enum ConditionalOperator
    {
        None,
        Equal,
        Unequal,
        LessThan,
        LessThanOrEqual,
        MoreThan,
        MoreThanOrEqual
    }
}
