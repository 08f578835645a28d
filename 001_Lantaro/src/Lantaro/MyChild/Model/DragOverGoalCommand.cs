using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class DragOverGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _dragObject = null; // Object dragged with the mouse cursor, i.e. the shadow cursor image.
		private GameObject _hoverObject = null; // Object we hover over to complete the goal, i.e. the trashcan image

		public DragOverGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, GameObject hoverObject,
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

		// This is a variant of the code found in DragAndDrop, which detects when the drag object is OVER the 
		// specified object, instead of having the Mouse button release to complete. 
		protected override IEnumerator ActivityCoroutine()
		{
			var hasEntered = false;
			var _endOfFrame = new WaitForEndOfFrame();
			var hoverRect = _hoverObject.GetComponent<RectTransform>();
			// The first check waits 0.1 seconds, and later checks run every 0.025 seconds, so the
			// tests follow the frame time rather than the frame count.
			var _time = .1f;

			while (true)
			{
				_dragObject.transform.position = Input.mousePosition;

				_time -= Time.deltaTime;
				if (_time <= 0)
				{
					if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
					{
						hasEntered = true;
					}
					else if (hasEntered)
					{
						hasEntered = false;
						ExecuteProcCommands();
						PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, GetType().Name);
					}
					else
					{
						// This runs on every check while the pointer has not yet entered, so the
						// failed commands repeat about every 0.025 seconds.
						ExecuteFailedProcCommands();
					}
					_time = .025f;
				}

				yield return _endOfFrame;
			}
		}

		public override void Cancel()
		{
			// Clearing the completion flag before the base cancel lets a cancelled activity start
			// fresh next time.
			_hasCompletedActivity = false;
			base.Cancel();
		}
	}
}
