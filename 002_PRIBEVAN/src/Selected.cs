/*
 * Calls Selected on each ISelected component of the target object; any message arguments are
 * ignored.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

public class Selected : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<ISelected>(target, eventData,
			(handler, data) => handler.Selected());
	}
}
