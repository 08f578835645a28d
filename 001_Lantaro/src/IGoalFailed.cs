using UnityEngine.EventSystems;
/// <summary>
/// Derives from IEventSystemHandler so Unity's ExecuteEvents can deliver GoalFailed to components.
/// </summary>
public interface IGoalFailed : IEventSystemHandler
{
    void GoalFailed(string goalName);
}
