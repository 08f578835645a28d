/*
 * Calls GoalCompletedWithTarget on each matching handler of the target with args[0] as a string
 * and args[1] as a GameObject; the unchecked casts throw on a short or mistyped array.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

public class GoalCompletedWithTarget : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IGoalCompletedWithTarget>(target, eventData,
			(handler, data) => handler.GoalCompletedWithTarget((string)args[0], (UnityEngine.GameObject)args[1]));
	}
}
