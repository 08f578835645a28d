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
	public class SlideAndDropGoalCommand : AbstractGoalActivityCommand
	{
		private readonly GameObject _dragObject = null;
		private readonly GameObject _endObject = null;

		private readonly GameObject _startObject = null;

		public SlideAndDropGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, GameObject endObject, 
			GameObject startObject,	List<CommandBehaviour> ProcCommands, List<string> ProcEvents, 
			List<CommandBehaviour> FailedProcCommand, List<string> SuccessRules, 
			List<string> FailureRules, bool stopActivityOnSuccess, bool ignoreSuccessOnStart)
			: base(behaviour, ProcCommands, ProcEvents, FailedProcCommand, SuccessRules, FailureRules,
				stopActivityOnSuccess, ignoreSuccessOnStart)
		{
			_behaviour = behaviour;
			_dragObject = gameObject;
			_endObject = endObject;
			_startObject = startObject;
		}

		/// <summary>
		/// Moves the drag object along the line from the start object to the end object, following
		/// the cursor, until the mouse button is released. This never reports success or failure.
		/// </summary>
		protected override IEnumerator ActivityCoroutine()
		{
			// The offset keeps the grab point steady under the cursor, so the object does not jump
			// to the pointer.
			var slideOffset = Input.mousePosition - _dragObject.transform.position;
			// If the start and end objects share a position, this length is zero and the division
			// below is not finite.
			var objectDistance = Vector3.Distance(_startObject.transform.position, _endObject.transform.position);
			
			while (true)
			{
				_dragObject.transform.position = Input.mousePosition - slideOffset;
				var distance = Vector3.Distance(_dragObject.transform.position, _startObject.transform.position);
				// The cursor's distance from the start, over the full length, gives the point on
				// the line. For example, 50 over a length of 200 gives 0.25. Values past the ends
				// are clamped to 0 and 1, so the object never leaves the segment.
				_dragObject.transform.position = Vector3.Lerp(_startObject.transform.position, _endObject.transform.position, 
					Mathf.Clamp(distance/objectDistance, 0, 1));
				
				slideOffset = Input.mousePosition - _dragObject.transform.position;
				yield return null;
				
				var hasTouched = false;
				if (Input.GetMouseButtonUp(0))
				{
					hasTouched =  true;
					break;
				}

				if (!hasTouched)
					continue;
			}
	
			_startedActivity = null;
			yield return null;
		}
	}
}
