/*
 * Command that asks the ActivityService singleton to run the named activity each time the command
 * runs.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model
{
	public class RunActivityCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private readonly string _activity;

		public RunActivityCommand(GameObject target, string activity) : base(target)
		{
			_targetObject = target;
			_activity = activity;
		}
		
		protected override void RunInternal()
		{
			// The singleton is fetched on each run rather than stored.
			Singleton<ActivityService>.Instance.RunActivity(_activity);
		}
	}
}
