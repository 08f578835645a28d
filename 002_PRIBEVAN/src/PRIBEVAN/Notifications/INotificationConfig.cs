/*
 * Stored notification settings, each with a priority and a panel identifier, that play a
 * notification on a modal panel as a coroutine; DataModel is set to DontSave.
 */
using PRIBEVAN.Storage;
using System.Collections;
using System.Collections.Generic;
using Model;
using Newtonsoft.Json;

namespace PRIBEVAN.Notifications
{
    [DataModel( DataModelMode.DontSave )]
    public interface INotificationConfig : IStorage, IPriority
    {
        /// <summary>
        /// Gets the panel identifier.
        /// </summary>
        /// <value>The identifier.</value>
        string Panel { get; }

        /// <summary>
        /// Takes the panel as an AbstractModalPanel, a rule name, a completion action that receives
        /// an INotificationConfig, and a cancellation token.
        /// </summary>
        IEnumerator ShowNotification( AbstractModalPanel panel, string ruleName, System.Action<INotificationConfig> onComplete, CancellationToken token );
    }

    public interface INotificationConfig< TPanel > : INotificationConfig
        where TPanel : AbstractModalPanel, new()
    {
        /// <summary>
        /// Typed overload; new() requires TPanel to have a public parameterless constructor.
        /// </summary>
        IEnumerator ShowNotification( TPanel panel, string ruleName, System.Action<INotificationConfig> onComplete, CancellationToken token );
    }
}
