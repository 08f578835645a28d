/*
 * Calls GoalCompleted on each IGoalCompleted component of the target, passing args[0] as the goal
 * string, cast without any check.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

public class GoalCompleted : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IGoalCompleted>(target, eventData,
			(handler, data) => handler.GoalCompleted((string)args[0]));
	}
}
