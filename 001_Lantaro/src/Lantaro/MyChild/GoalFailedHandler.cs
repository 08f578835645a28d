/*
 * A handler that runs its commands when told a goal failed, but only if the failed goal's name
 * matches _goalName under EqualsInvariant. Other goal names are ignored.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
	public class GoalFailedHandler : AbstractHandler, IGoalFailed
	{
		[Space]
		[Goal(AllowNull = true), SerializeField, MenuMethod("Refresh")]
		private string _goalName;

		public Action<string> OnGoalCompletedMessage;
		public Action<string, GameObject> OnGoalCompletedMessageWithTarget;


		public void GoalFailed(string goalName)
		{
			if (!goalName.EqualsInvariant(_goalName))
			{
				return;
			}

			Run();
		}
	}
}
