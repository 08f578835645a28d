/*
 * Goal activity where a drag object follows the mouse until the button is released. Every target
 * under the release point that has not yet been hit is then marked hit, runs its own command and
 * runs the shared proc commands. Hit targets persist across runs in _targetsHit, so the goal
 * completes only once all targets are hit, possibly over several drops, and then the list is
 * cleared.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class MultiDragAndDropGoalCommand : AbstractGoalActivityCommand
	{
		private GameObject _dragObject;
		private List<GoalActivityCommand.TargetAndCommand> _targetsAndCommands;
		private List<GameObject> _targetsHit;

		public MultiDragAndDropGoalCommand(ManagedBehaviour behaviour, GameObject gameObject,
			List<GoalActivityCommand.TargetAndCommand> targetsAndCommands,
			List<CommandBehaviour> ProcCommands, List<string> ProcEvents,
			List<CommandBehaviour> FailedProcCommand,
			List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart)
			: base(behaviour, ProcCommands, ProcEvents, FailedProcCommand, SuccessRules, FailureRules,
				stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_dragObject = gameObject;
			_targetsAndCommands = targetsAndCommands;
		}

		protected override IEnumerator ActivityCoroutine()
		{
			var touchPos = Vector2.zero;
			// This is local, so it reflects only the current release.
			var hitAny = false;
			// The list is created lazily and lasts across runs until completion sets it to null.
			if (_targetsHit == null)
				_targetsHit = new List<GameObject>();
			while (true)
			{
				_dragObject.transform.position = Input.mousePosition;
				yield return null;
				var hasTouched = false;
				if (Input.GetMouseButtonUp(0))
				{
					touchPos = Input.mousePosition;
					hasTouched = true;
				}
				if (!hasTouched)
					continue;

				foreach (var target in _targetsAndCommands)
				{
					if (_targetsHit.Contains(target.gameobject))
						continue;
					
					if (RectTransformUtility.RectangleContainsScreenPoint(target.gameobject.GetComponent<RectTransform>(),
						touchPos))
					{
						_targetsHit.Add(target.gameobject);
						hitAny = true;
						if (target.commandBehaviour != null)
							target.commandBehaviour.Run();

						// Proc commands run once per target hit, so one release over two targets
						// runs them twice.
						ExecuteProcCommands();
					}
				}

				// The failed commands run only when the release hit no new target.
				if (!hitAny)
					ExecuteFailedProcCommands();
				break;
			}

			//check if all targets were hit, if so - complete
			if (_targetsHit.Count == _targetsAndCommands.Count)
			{
				PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.GameObject.GetSelfAndChildren(), GetType().Name);
				_targetsHit = null;
			}

			_startedActivity = null;
			yield return null;
		}
	}
}
