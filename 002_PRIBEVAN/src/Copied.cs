/*
 * Calls Copied on each ICopied component of the target object; any message arguments are ignored.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

public class Copied : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<ICopied>(target, eventData,
			(handler, data) => handler.Copied());
	}
}
