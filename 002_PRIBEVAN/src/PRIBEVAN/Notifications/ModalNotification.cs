/*
 * Holds one queued modal entry: the notification type rule name and the content rule name it
 * shows. Its priority is read from the type's INotificationConfig rule on every access, and is 0
 * when no such rule exists.
 */
using PRIBEVAN.Sorting;
using System;
using System.Linq;

namespace PRIBEVAN.Notifications
{
    public class ModalNotification : IPriority
        {
            private ModalNotification()
                { }


            public ModalNotification(string notificationRuleName, string contentRuleName)
                {
                    NotificationTypeRuleName = notificationRuleName;
                    ContentRuleName = contentRuleName;
                }

            public string NotificationTypeRuleName { get; private set; }

            public string ContentRuleName { get; private set; }

            public int Priority
                {
                    get
                        {
                            // Checking Contains first makes a missing rule yield 0 instead of
                            // going through the lookup.
                            if (!GameRules<FrameworkRules>.Contains<INotificationConfig>(NotificationTypeRuleName))
                                {
                                    return 0;
                                }
                            return GameRules<FrameworkRules>.Get<INotificationConfig>(NotificationTypeRuleName, false).Priority;
                        }
                }
        }
}
