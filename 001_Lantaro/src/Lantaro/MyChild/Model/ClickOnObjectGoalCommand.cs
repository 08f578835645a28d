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
    public class ClickOnObjectGoalCommand : AbstractGoalActivityCommand
    {
        private readonly GameObject _clickOnObject;
        private readonly ManagedBehaviour _managedBehaviour;
        
        public ClickOnObjectGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, 
            List<CommandBehaviour> ProcCommands, List<string> ProcEvents, 
            List<CommandBehaviour> FailedProcCommand, 
            List<string> SuccessRules, List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart)
            : base(behaviour, ProcCommands, ProcEvents, FailedProcCommand, SuccessRules,FailureRules, 
                stopActivityOnSuccess, ignoreSuccessOnStart)
        {
            _managedBehaviour = behaviour;

            _clickOnObject = gameObject;
        }
        
        /// <summary>
        /// Completes when a press of the left mouse button starts inside the object's rect and the
        /// rules allow it. Presses outside are ignored, with no failure.
        /// </summary>
        protected override IEnumerator ActivityCoroutine()
        {
            var hoverRect = _clickOnObject.GetComponent<RectTransform>();
            while (true)
            {
                yield return null;
                var hasTouched = false;
                if (Input.GetMouseButtonDown(0))
                {
                    hasTouched =  true;
                }

                if (!hasTouched)
                    continue;
                
                if (RectTransformUtility.RectangleContainsScreenPoint(hoverRect, Input.mousePosition))
                {
                    // The proc commands run on every press inside the rect, before any rule is
                    // checked.
                    ExecuteProcCommands();
                   
                    if (AreFailureRestrictionsPassed())
                    {
                        // If the failure rules hold, the coroutine ends without GoalCompleted and
                        // leaves the started activity set.
                        yield break;
                    }
                    
                    // If the success rules do not hold, the loop keeps waiting for another press.
                    if (AreSuccessRestrictionsPassed())
                    {
                        break;
                    }
                }
            }
            PRIBEVAN.Events.MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_managedBehaviour.GameObject.GetSelfAndChildren(), GetType().Name);
            
            _startedActivity = null;
            yield return null;
        }
    }
}
