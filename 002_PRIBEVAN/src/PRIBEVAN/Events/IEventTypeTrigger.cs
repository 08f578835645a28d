namespace PRIBEVAN.Events
{
    /// <summary>
    /// Marks a trigger that a GameEventController evaluates.
    /// </summary>
    public interface IEventTypeTrigger
    {
    }
}
