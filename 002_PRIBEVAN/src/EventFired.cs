/*
 * Calls EventFired on each IEventFired component of the target with args[0], which must be a
 * string or the cast throws.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

public class EventFired : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IEventFired>(target, eventData,
			(handler, data) => handler.EventFired((string)args[0]));
	}
}
