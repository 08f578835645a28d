/*
 * Chooses whether a set of checks must all hold or only any one.
 */
namespace PRIBEVAN
{
    public enum BulkOperator
    {
        All,
        Any
    }
}
