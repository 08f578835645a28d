/*
 * Selects what an IEventTrigger tests: its Conditions, or its Chance between 0 and 1.
 */
namespace PRIBEVAN.Events
{
    public enum EventTriggerType
    {
        Conditional,
        RandomChance
    }
}
