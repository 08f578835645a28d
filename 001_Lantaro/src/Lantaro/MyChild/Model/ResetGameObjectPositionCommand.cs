/*
 * Command that moves its target GameObject to a world position fixed at construction.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class ResetGameObjectPositionCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private readonly Vector3 _targetPosition;
		public ResetGameObjectPositionCommand(GameObject target, Vector3 position) : base(target)
		{
			_targetObject = target;
			_targetPosition = position;
		}
		
		protected override void RunInternal()
		{
			// transform.position is in world space, so the parent's transform does not change
			// where the object ends up.
			_targetObject.transform.position = _targetPosition;
		}
	}
}
