/*
 * Command whose run reads the child's away state from GlobalProperties under "ChildAwayState",
 * with Available as the default, and then logs an error.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class ChangeAwayModeCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private AwayState _currentstate;

		public ChangeAwayModeCommand (GameObject target, AwayState currentState) : base(target)
		{
			_targetObject = target;
			_currentstate = currentState;
		}
		
		protected override void RunInternal()
		{
			// The value read replaces the state passed to the constructor.
			_currentstate = GlobalProperties.Get<AwayState>("ChildAwayState", AwayState.Available);
			Debug.LogError("This command does not change the away state");
		}
	}
}
