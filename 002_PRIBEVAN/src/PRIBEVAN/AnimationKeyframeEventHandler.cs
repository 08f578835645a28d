/*
 * Runs this handler's commands when an animation keyframe event name, delivered through
 * AnimationKeyframe, equals the configured event name or matches the configured regular
 * expression. The inspector help text reports whether a DispatchAnimationKeyframeEvents component
 * sits on this object or a parent, and whether this object is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

namespace PRIBEVAN
{
	public class AnimationKeyframeEventHandler : AbstractHandler, IAnimationKeyframe
	{
	#region Serialized Fields

		[Header("Intercept Events")]
		[MenuMethod("Refresh")]
		[GameEvent(AllowNull = true, Default = null)] [SerializeField] private string _named;
		[SerializeField] private string _matchingRegex;

	#endregion

	#region Protected Methods

		/// <summary>
		/// Clears the exact-name filter, leaving only the regex to match.
		/// </summary>
		protected override void Refresh()
		{
			_named = null;
		}

		public override HandlerMessageType GetHelpTextType()
		{
			// Passing true also finds a dispatcher on an inactive object, so a missing dispatcher
			// is told apart from a disabled one.
			var dispatcher = gameObject.GetComponentInParent<DispatchAnimationKeyframeEvents>(true);
			bool isEnabled = gameObject.activeInHierarchy;

			if (!dispatcher)
			{
				return HandlerMessageType.Error;
			}
			else if (!isEnabled)
			{
				return HandlerMessageType.Warning;
			}

			return HandlerMessageType.Info;
		}

		public override string GetHelpText()
		{
			var message = GetHelpTextType();
			string text = base.GetHelpText();

			switch (message)
			{
			case HandlerMessageType.Info:
				// Info is chosen only when this object is active in the hierarchy, so its parents
				// are active and the lookup without includeInactive still finds the dispatcher.
				text += "Commands will run when the Animation component on '" + gameObject.GetComponentInParent<DispatchAnimationKeyframeEvents>().name + "' dispatches a GameEvent.\n\nThe event name should match, otherwise the event will be ignored";
				break;
			case HandlerMessageType.Warning:
				text += "The dispatcher on the parent object '" + gameObject.GetComponentInParent<DispatchAnimationKeyframeEvents>(true).name + " is disabled, so we will not hear about any animation keyframe events";
				break;
			case HandlerMessageType.Error:
				text += "There is no '" + typeof(DispatchAnimationKeyframeEvents) + "' component above this component" + gameObject.name + ". I will never recieve any keyframe event messages :(";
				break;
			default:
				return "Unhandled message type";
			}
			return text;
		}

		public void AnimationKeyframe(string keyframeEvent)
		{
			if (!string.IsNullOrEmpty(_named) && _named == keyframeEvent)
			{
				Run();
				return;
			}
			
			// IsMatch succeeds on a match anywhere in the name unless the pattern is anchored:
			// "Step" matches "FootStep_L". An invalid pattern throws ArgumentException. The early
			// returns mean a single event runs the commands at most once.
			if (!string.IsNullOrEmpty(_matchingRegex) && Regex.IsMatch(keyframeEvent, _matchingRegex))
			{
				Run();
				return;
			}
		}
	#endregion
	}
}
