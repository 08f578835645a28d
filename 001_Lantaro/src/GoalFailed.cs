/*
 * Delivers a goal-failed message to IGoalFailed handlers on the target, passing the first extra
 * argument as a string.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.EventSystems;

public class GoalFailed : BaseMessageDispatcher
{
    protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
    {
        ExecuteEvents.Execute<IGoalFailed>(target, eventData, (x, y) => x.GoalFailed((string)args[0]));
    }
}
