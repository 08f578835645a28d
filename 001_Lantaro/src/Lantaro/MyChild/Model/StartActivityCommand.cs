/*
 * Command that starts the named activity through the ActivityService singleton, fetched when it
 * runs. StopActivityCommand is its counterpart.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class StartActivityCommand : AbstractCommand
	{
		private readonly string _activity;

		public StartActivityCommand(GameObject target, string activity) : base(target)
		{
			_activity = activity;
		}
		
		protected override void RunInternal()
		{
			Singleton<ActivityService>.Instance.StartActivity(_activity);
		}
	}
}
