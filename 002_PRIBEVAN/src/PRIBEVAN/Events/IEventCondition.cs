namespace PRIBEVAN.Events
{
    /// <summary>
    /// Marks a condition that belongs to a game event trigger.
    /// </summary>
    public interface IEventCondition
    {
    }
}
