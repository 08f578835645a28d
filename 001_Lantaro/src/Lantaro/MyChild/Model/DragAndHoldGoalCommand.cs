/*
 * Runs a goal activity as a coroutine in which a drag object follows the mouse every frame, while
 * its position over a hover area is checked about every 0.1 seconds. Each check that lands over
 * the area fires the proc commands and then tests the failure and success restrictions; each check
 * outside it fires the failed-proc commands. Success dispatches GoalCompleted once per activity
 * and, if configured, ends the loop.
 */
using PRIBEVAN.Commands;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model
{
    public class DragAndHoldGoalCommand : AbstractGoalActivityCommand
    {
        private GameObject _dragObject;
        private GameObject _hoverObject;

        // prevents weird success instances exploitation
        private bool _succeededOnStart;

        public DragAndHoldGoalCommand
        (
            ManagedBehaviour behaviour,
            GameObject gameObject,
            GameObject hoverObject,
            List<CommandBehaviour> ProcCommands,
            List<string> ProcEvents,
            List<CommandBehaviour> FailedProcCommand,
            List<string> SuccessRules,
            List<string> FailureRules,
            bool stopActivityOnSuccess,
            bool ignoreSuccessOnStart
        ) :
            base(behaviour, ProcCommands, ProcEvents, FailedProcCommand, SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
        {
            _behaviour = behaviour;
            _dragObject = gameObject;
            _hoverObject = hoverObject;
        }

        protected override IEnumerator ActivityCoroutine()
        {
            WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
            var hoverRect = _hoverObject.GetComponent<RectTransform>();

            float _time = 0.1f;

            // Records whether success already held at the start, so IgnoreSuccessOnStart can
            // suppress a goal that was met before any dragging.
            _succeededOnStart = AreSuccessRestrictionsPassed();

            while (true)
            {
                _dragObject.transform.position = Input.mousePosition;

                _time -= Time.deltaTime;

                // Example: at 60 frames per second the 0.1 second timer reaches zero about every 6
                // frames and is reset to 0.1 after each check.
                if (_time <= 0f)
                {
                    if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
                    {
                        ExecuteProcCommands();
                        
                        // Failure is checked before success, so when both pass the coroutine ends
                        // without dispatching GoalCompleted.
                        if (AreFailureRestrictionsPassed())
                        {
                            yield break;
                        }
                        else if (AreSuccessRestrictionsPassed())
                        {
                            if (!_hasCompletedActivity)
                            {
                                if (!IgnoreSuccessOnStart || !_succeededOnStart)
                                {
                                    MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, GetType().Name);
                                }
                            }

                            // The flag is set even when the dispatch was suppressed, so later
                            // success checks in the same activity do not dispatch.
                            _hasCompletedActivity = true;

                            if (StopActivityOnSuccess)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        ExecuteFailedProcCommands();
                    }
                    

                    _time = 0.1f;
                }

                yield return _endOfFrame;
            }

            yield return null;
        }

        public override void Cancel()
        {
            // Clears the completion flag so that the next run can dispatch GoalCompleted again.
            _hasCompletedActivity = false;
            base.Cancel();
        }
    }
}
