/*
 * Relays a keyframe message carrying a state string to each IAnimationKeyframe component on the
 * target, once args[0] passes the string check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
	public class AnimationKeyframe : BaseMessageDispatcher
	{
		protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
		{
			if (!ValidateMessageArg(args, 0, typeof(string)))
			{
				return;
			}
			var stateArg = (string) args[0];

			ExecuteEvents.Execute<IAnimationKeyframe>(target, eventData, (handler, data) => handler.AnimationKeyframe(stateArg));
		}
	}
}
