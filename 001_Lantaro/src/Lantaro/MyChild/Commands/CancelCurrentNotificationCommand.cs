/*
 * Registers a CancelTutorial command that asks the UpperPanel above the command's object to cancel
 * its current notification. The panel is looked up once, in the constructor. If no panel is found,
 * an error is logged once for that object and no panel is stored.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Commands
{
	public class NotificationCommand : AbstractCommandHandler
	{
		protected override System.Collections.Generic.Dictionary<string, ICommand> CreateCommandList()
		{
			var commands = base.CreateCommandList();
			commands.Add("CancelTutorial", new CancelCurrentNotification<UpperPanel>(gameObject));
			return commands;
		}
	}

	public class CancelCurrentNotification<TNotificationPanel> : AbstractCommand where TNotificationPanel : NotificationPanel
	{
		TNotificationPanel _panel;
		public CancelCurrentNotification(GameObject runOnTarget) : base(runOnTarget)
		{
			// GetComponentInParent checks the object itself and then its ancestors, and by default
			// it skips inactive ones.
			var panel = runOnTarget.GetComponentInParent<TNotificationPanel>();
			if (panel != null)
			{
				_panel = panel;
			}
			else
			{
				Log.ErrorOnce("UI",
						runOnTarget.name + ".CloseNotification",
						"Could not find an enabled parent Notification panel '" + typeof (TNotificationPanel).Name
								+ "'. You can also specify the panel in the inspector.", runOnTarget);
			}
		}

		/// <summary>
		/// Takes the panel directly, so the parent lookup and its error log are skipped.
		/// </summary>
		public CancelCurrentNotification(GameObject runOnTarget, TNotificationPanel panel) : base(runOnTarget)
		{
			_panel = panel;
		}

		protected override void RunInternal()
		{
			// The empty callback means nothing extra happens once cancellation is granted.
			_panel.CancelCurrent(this.gameObject, token => { });
		}
	}
}
