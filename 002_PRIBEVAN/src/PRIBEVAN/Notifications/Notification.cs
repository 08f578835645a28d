/*
 * Static helpers for addressing notifications by name. Type names are normalised by appending the
 * "Notification" suffix when it is absent, and configs are fetched from the FrameworkRules set
 * under that name. The Queue and IsQueued overloads find a registered AbstractModalPanel by name
 * and forward to its methods. When no panel has that name they log an error and do nothing, or
 * return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN.Notifications
{
    public static class Notification
        {
            /// <summary>
            /// Example: "Tutorial" becomes "TutorialNotification", while "TutorialNotification" is
            /// returned unchanged; the comparison is case-sensitive.
            /// </summary>
            public static string GetRuleTypeName(string niceTypename)
                {

                    if (!niceTypename.EndsWith(("Notification")))
                        {
                            niceTypename += "Notification";
                        }
                    return niceTypename;
                }

            public static INotificationConfig GetConfig(string niceTypename)
                {
                    niceTypename = GetRuleTypeName(niceTypename);
                    // Callers such as WaitForNotificationExecutor treat a null result as a missing
                    // notification type.
                    return GameRules<FrameworkRules>.Get<INotificationConfig>(niceTypename, false);
                }

            public static void Queue<TNotification>(AbstractModalPanel panel, string notificationRule)
            where TNotification : INotificationConfig, new()
                {
                    panel.QueueNotification<TNotification>(notificationRule);
                }

            /// <param name="modalPanelName">the name of the modal panel registered to the Game </param>
            /// <param name="notificationRule">Name of the notification rule</param>
            /// <typeparam name="TNotification">The type of notification to show</typeparam>
            public static void Queue<TNotification>(string modalPanelName, string notificationRule)
            where TNotification : INotificationConfig, new()
                {
                    // Only the simple type name is passed on, and QueueNotification adds the
                    // suffix if the name lacks it.
                    var type = typeof(TNotification);

                    // On failure the two-argument TryFindPanel logs the list of registered panels
                    // before this branch logs its own error.
                    if (TryFindPanel(out var panel, modalPanelName))
                        {
                            panel.QueueNotification(type.Name, notificationRule);
                        }

                    else
                        {
                            Log.Error("Notification", "Failed to find panel of type '" + typeof(AbstractModalPanel).Name + "' named: " + modalPanelName);

                        }
                }

            /// <param name="modalPanelName">the name of the modal panel registered to the Game </param>
            /// <param name="notificationRule">Name of the notification rule</param>
            /// <param name="notificationType">Name of the Type of notification to show</param>
            public static void Queue(string modalPanelName, string notificationType, string notificationRule)
                {

                    if (TryFindPanel(out var panel, modalPanelName))
                        {
                            panel.QueueNotification(notificationType, notificationRule);
                        }
                    else
                        {
                            Log.Error("Notification", "Failed to find panel of type '" + typeof(AbstractModalPanel).Name + "' named: " + modalPanelName);
                        }
                }

            public static bool IsQueued<TNotification>(string modalPanelName, string notificationRule)
            where TNotification : INotificationConfig, new()
                {
                    var type = typeof(TNotification);
                    return IsQueued(modalPanelName, type.Name, notificationRule);
                }

            /// <summary>
            /// Returns true while the entry waits in that panel's queue or is the one it is
            /// currently showing.
            /// </summary>
            public static bool IsQueued(string modalPanelName, string notificationType, string notificationRule)
                {
                    if (!TryFindPanel(out var panel, modalPanelName))
                        {
                            Log.Error("Notification", "Failed to find panel of type '" + typeof(AbstractModalPanel).Name + "' named: " + modalPanelName);
                            return false;
                        }
                    return panel.IsQueued(notificationType, notificationRule);
                }

            public static bool TryFindPanel(out AbstractModalPanel panel, string modalPanelName)
                {
                    return TryFindPanel(out panel, modalPanelName, true);
                }

            /// <summary>
            /// willError only controls the log, and the result is the same either way; the failure
            /// message lists every registered AbstractModalPanel name.
            /// </summary>
            public static bool TryFindPanel(out AbstractModalPanel panel, string modalPanelName, bool willError)
                {
                    panel = Game.Find<AbstractModalPanel>(modalPanelName);

                    if (panel != null) { return true; }

                    Log.ErrorIf("Notification", willError, "Failed to find panel of name '" + modalPanelName + "'. Registered named panels follow:\n" + string.Join("\n", Game.FindAll<AbstractModalPanel>().GetNames<AbstractModalPanel>()));


                    return false;
                }
        }


}
