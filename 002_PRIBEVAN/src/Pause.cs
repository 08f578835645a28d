using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Calls Paused on each IPauseable component of the target; the Resume dispatcher calls Resumed on
/// the same interface.
/// </summary>
public class Pause : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IPauseable>(target, eventData,
			(handler, data) => handler.Paused());
	}
}
