/*
 * Runs its commands only when none of its restriction events can fire. Otherwise it fires the
 * first restriction event that can fire, with this handler as sender, and runs the restricted
 * commands instead.
 */
namespace Lantaro.MyChild.Model
{
	using System.Collections.Generic;
	using PRIBEVAN;
	using PRIBEVAN.Commands;
	using UnityEngine;

	public class RestrictionsHandler : AbstractHandler
	{

		[Header("Restriced command")]
		[SerializeField]
		protected List<CommandBehaviour> RestrictedCommand;

		[Header("Restrictions")]
		[GameEvent(Matching = "Restriction/")]
		public List<string> RestrictionList;

		public IEnumerable<CommandBehaviour> RestrictedCommands { get { return RestrictedCommand; } }

		private void ClearEvent()
		{
		}

		public virtual bool PassesRestrictions()
		{
			foreach (var eventName in RestrictionList)
			{
				// List order matters: only the first event that can fire is fired.
				if (GameEventService.CanFire(eventName))
				{
					GameEventService.Fire(eventName, this);
					return false;
				}
			}
			return true;
		}

		public override void Run()
		{
			if (PassesRestrictions())
			{
				base.Run();
				return;
			}

			RunFailed();
		}
		protected virtual void RunFailed()
		{
			// Restricted commands obey the same CanRun check as the normal commands.
			if (!CanRun())
			{
				return;
			}

			foreach (var restricted in RestrictedCommands)
			{
				InvokeCommand(restricted);
			}
		}

	}
}
