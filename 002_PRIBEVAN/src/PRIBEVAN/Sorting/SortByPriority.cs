/*
 * Orders items by descending Priority: a higher value compares as smaller, so it sorts first, and
 * equal priorities compare as 0.
 */
namespace PRIBEVAN.Sorting
{
    using System.Collections.Generic;
    public class SortByPriority<PrioritisedType> : IComparer<PrioritisedType> where PrioritisedType : class, IPriority
    {
        public int Compare(PrioritisedType priority, PrioritisedType otherPriority)
        {
            if (priority.Priority == otherPriority.Priority)
            {
                return 0;
            }
            
            return priority.Priority < otherPriority.Priority ? 1 : -1;
        }
    }
}
