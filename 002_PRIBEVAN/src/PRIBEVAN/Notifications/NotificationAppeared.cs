/*
 * A concrete UnityEvent subtype whose listeners receive an INotificationConfig argument.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN.Notifications
{
    public class NotificationAppeared: UnityEvent<INotificationConfig>
    {
        
    }
}
