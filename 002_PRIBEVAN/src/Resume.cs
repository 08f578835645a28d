using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Calls Resumed on each IPauseable component of the target, the counterpart of the Pause
/// dispatcher's Paused call.
/// </summary>
public class Resume : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IPauseable>(target, eventData,
			(handler, data) => handler.Resumed());
	}
}
