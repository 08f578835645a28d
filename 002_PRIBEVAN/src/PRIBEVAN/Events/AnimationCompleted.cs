/*
 * Relays an animation-completed message, with its Animator and AnimatorStateInfo, to each
 * IAnimationCompleted component on the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
	public class AnimationCompleted : BaseMessageDispatcher
	{
		protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
		{
			// Each argument is checked with ValidateMessageArg before casting; a failed check
			// drops the message and no handler runs.
			if (!ValidateMessageArg(args, 0, typeof(Animator)))
			{
				return;
			}
			if (!ValidateMessageArg(args, 1, typeof(AnimatorStateInfo)))
			{
				return;
			}
			ExecuteEvents.Execute<IAnimationCompleted>(target, eventData, (handler, data) => handler.AnimationCompleted((Animator) args[0], (AnimatorStateInfo) args[1]));
		}
	}
}
