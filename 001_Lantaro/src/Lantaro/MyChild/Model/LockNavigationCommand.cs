/*
 * Command that looks up a navigation by name in GameRules and locks it. UnlockNavigationCommand is
 * its counterpart.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Lantaro.MyChild.Model
{
	public class LockNavigationCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private readonly string _navigation;

		public LockNavigationCommand(GameObject target, string navigation) : base(target)
		{
			_targetObject = target;
			_navigation = navigation;
		}
		
		protected override void RunInternal()
		{
			// The name is resolved on each run, not at construction.
			GameRules.Get<INavigation>(_navigation).Lock();
		}
	}
}
