using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
	/// <summary>
	/// Relays an animation-started message, with its Animator and AnimatorStateInfo, to each
	/// IAnimationStarted component on the target.
	/// </summary>
	public class AnimationStarted : BaseMessageDispatcher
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
			ExecuteEvents.Execute<IAnimationStarted>(target,eventData, (handler, data) => handler.AnimationStarted((Animator) args[0], (AnimatorStateInfo) args[1]));
		}
	}
}
