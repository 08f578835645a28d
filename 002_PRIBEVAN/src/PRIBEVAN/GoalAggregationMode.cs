/*
 * How a new goal joins existing ones: append, override or replace.
 */
namespace PRIBEVAN
{
    public enum GoalAggregationMode
    {
        Append,
        Override,
        Replace,
    }
}
