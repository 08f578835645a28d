using System;
using System.Collections.Generic;

namespace PRIBEVAN.Notifications
{
    public abstract class AbstractNotification<TPanel> : NotificationConfig, INotificationConfig<TPanel> where TPanel : AbstractModalPanel, new()
        {
            public abstract System.Collections.IEnumerator ShowNotification(TPanel panel, string ruleName, Action<INotificationConfig> onComplete, PRIBEVAN.Notifications.CancellationToken token);
            /// <summary>
            /// Sealed so subclasses implement only the typed overload. On a null panel onComplete
            /// is not called; on an empty rule name or wrong panel type it is called. Only the empty
            /// rule name exits without a log.
            /// </summary>
            public sealed override System.Collections.IEnumerator ShowNotification(AbstractModalPanel panel, string ruleName, Action<INotificationConfig> onComplete, PRIBEVAN.Notifications.CancellationToken token)
                {
                    if (panel == null)
                        {
                            Log.Error("Panel was null for notification rule: " + ruleName);
                            yield break;
                        }
                    if (string.IsNullOrEmpty(ruleName))
                        {
                            if (onComplete != null) { onComplete(this); }
                            yield break;
                        }
                    if (panel is TPanel)
                        {
                            // Runs the typed coroutine on the panel and waits until it finishes.
                            yield return panel.StartCoroutine(this.ShowNotification((TPanel)panel, ruleName, onComplete, token));
                            yield break;
                        }
                    Log.Error("Panel '" + panel.GetType() + "' could not be cast to type " + typeof(TPanel) + " for notification rule: " + ruleName);
                    if (onComplete != null) { onComplete(this); }
                    yield break;
                }
        }
}
