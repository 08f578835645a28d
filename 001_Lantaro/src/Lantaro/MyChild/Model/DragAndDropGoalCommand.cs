using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

// The Goal Activity View uses abstract commands so they can be added together.
// Each Abstract Goal Command MUST have an execute Command to be carried out upon the completion of a Goal Activity.
// Each Abstract Goal Command HAS A SET OF RULES, such as restricting what objects the command is carried out on.
namespace Lantaro.MyChild.Model
{
	public class DragAndDropGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _dragObject = null;  // Object dragged with the mouse cursor, i.e. the shadow cursor image.
		private GameObject _hoverObject = null; // Object we hover over to complete the goal, i.e. the trashcan image

		public DragAndDropGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, GameObject hoverObject,
			List<CommandBehaviour> ProcCommands, List<string> ProcEvents,
			List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart)
			: base(behaviour, ProcCommands, ProcEvents, FailedProcCommand, SuccessRules, FailureRules,
				stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_behaviour = behaviour;
			_dragObject = gameObject;
			_hoverObject = hoverObject;
		}

		// In Activity service, an execution call is handled by the Synchronizer using a coroutine. 
		// When an execution is handled, it uses the "Run()" function to execute the correct callback.
		// CallBack function within cannot be a coroutine, so user is responsible for Starting it themselves if
		// they wish to do so:
		// The coroutine will handle all the "feedback" on execution of a activity, such as Goal passing/failure.
		protected override IEnumerator ActivityCoroutine()
		{
			var hoverRect = _hoverObject.GetComponent<RectTransform>();
			var touchPos = Vector2.zero;
			while (true)
			{
				_dragObject.transform.position = Input.mousePosition;
				// Waiting before the button check lets the drag object follow the cursor every
				// frame, including the frame of the release.
				yield return null;
				var hasTouched = false;
				if (Input.GetMouseButtonUp(0))
				{
					touchPos = Input.mousePosition;
					hasTouched = true;
				}

				if (!hasTouched)
					continue;

				if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, touchPos))
				{
					// Failure rules are checked before success. If they hold, GoalFailed goes out
					// and neither the success commands nor GoalCompleted run.
					if (AreFailureRestrictionsPassed())
					{
						PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalFailed>().Dispatch(_behaviour.GameObject.GetSelfAndChildren(), GetType().Name);
						_startedActivity = null;
						yield break;
					}

					// The success commands and GoalCompleted run only if the success rules hold.
					// Both branches leave the loop through the break below.
					if (AreSuccessRestrictionsPassed())
					{
						ExecuteProcCommands();
						PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.GameObject.GetSelfAndChildren(), GetType().Name);
						break;
					}
				}
				else
				{
					PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalFailed>().Dispatch(_behaviour.GameObject.GetSelfAndChildren(), GetType().Name);
					// Clearing the started activity marks the try as over, so the activity can be
					// started again.
					_startedActivity = null;
					yield break;
				}

				break;
			}

			_startedActivity = null;
			yield return null;
		}
	}
}
