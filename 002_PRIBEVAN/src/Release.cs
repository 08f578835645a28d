using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Calls Release on each IRelease component of the target object; any message arguments are
/// ignored.
/// </summary>
public class Release : BaseMessageDispatcher
{
	protected override void DispatchInternal(UnityEngine.GameObject target, MessageData eventData, params object[] args)
	{
		ExecuteEvents.Execute<IRelease>(target, eventData,
			(handler, data) => handler.Release());
	}
}
