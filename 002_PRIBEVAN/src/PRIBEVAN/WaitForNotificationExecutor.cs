/*
 * Macro step that shows a notification and waits until it is done. tokens[1] is the notification
 * type and tokens[2] the content rule. The type's config names the panel, the entry is queued
 * there, and the coroutine yields each frame while that panel still reports it queued or showing.
 * IsActive is true for the whole run and is reset on every exit path.
 */
using System.Collections;

namespace PRIBEVAN
{
	public class WaitForNotificationExecutor : MacroExecutor
		{

			public WaitForNotificationExecutor(string keyword, int tokenRange) : base(keyword, null, tokenRange) { }

			public static bool IsActive { get; private set; }

			public override IEnumerator Execute(string[] tokens)
				{
					WaitForNotificationExecutor.IsActive = true;
					var type = tokens[1];
					var name = tokens[2];

					var notificationType = Notifications.Notification.GetConfig(type);
					if (notificationType == null)
						{
							WaitForNotificationExecutor.IsActive = false;
							Log.Error("Panel", "Can't find the notification type: " + type + " so skipping showing the panel", Singleton<DialogueService>.Instance);
							yield break;
						}
					var panelName = notificationType.Panel;
					// This only logs, and TryFindPanel below still runs with the empty name and
					// fails.
					Log.ErrorIf("Panel", string.IsNullOrEmpty(panelName), "Notification type '" + type + "' did not specify which panel the notification should display in");

					Notifications.AbstractModalPanel panel;
					if (!Notifications.Notification.TryFindPanel(out panel, panelName, true))
						{
							WaitForNotificationExecutor.IsActive = false;
							yield break;
						}

					panel.QueueNotification(type, name);

					// This is checked every frame, so the executor waits until the notification
					// has left the queue.
					while (panel.IsQueued(type, name))
						{
							yield return null;
						}
					IsActive = false;
				}
		}
}
