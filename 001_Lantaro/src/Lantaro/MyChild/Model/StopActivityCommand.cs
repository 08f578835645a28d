/*
 * Command that stops the named activity through the ActivityService singleton, fetched when it
 * runs, mirroring StartActivityCommand.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class StopActivityCommand : AbstractCommand
	{
		private readonly string _activity;

		public StopActivityCommand(GameObject target, string activity) : base(target)
		{
			_activity = activity;
		}
		
		protected override void RunInternal()
		{
			Singleton<ActivityService>.Instance.StopActivity(_activity);
		}
	}
}
