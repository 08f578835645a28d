/*
 * Command that removes the next mandatory activity from ActivityService when it matches the given
 * activity.
 */
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class RemoveNextActivityCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private readonly string _activity;

		public RemoveNextActivityCommand(GameObject target, string activity) : base(target)
		{
			_targetObject = target;
			_activity = activity;
		}
		
		protected override void RunInternal()
		{
			var labelActivity = Singleton<ActivityService>.Instance.GetNextMandatoryActivity();
			// A match is either the same name, or the next activity appearing among the given
			// activity's labels as looked up in GameRules.
			if (_activity == labelActivity ||
			    GameRules.Get<Activity>(_activity).Labels.Contains(labelActivity))
			{
				Singleton<ActivityService>.Instance.RemoveNextMandatoryActivity();
			}
		}
	}
}
