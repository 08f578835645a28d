/*
 * Base rule for a notification type, loaded from JSON, carrying the Priority used to order the
 * panel queue and the name of the Panel it shows in.
 */
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIBEVAN.Notifications
{
	public class NotificationConfig : AbstractRule, INotificationConfig
		{
			[JsonIgnore]
			public const string RuleNameSuffix = "Notification";

			[JsonProperty]
			public int Priority { get; protected set; }

			[JsonProperty]
			public string Panel { get; protected set; }

			public virtual IEnumerator ShowNotification(AbstractModalPanel panel, string ruleName, Action<INotificationConfig> onComplete, PRIBEVAN.Notifications.CancellationToken token)
				{
					yield break;
				}


			/// <summary>
			/// These checks only log, so a misnamed type or a missing Panel still loads; the suffix
			/// is the one GetRuleTypeName appends.
			/// </summary>
			protected override void OnPreProcess()
				{
					Log.ErrorIf(RuleNameSuffix, !GetType().Name.EndsWith(RuleNameSuffix), "Notification rule type name must end with the suffix '" + RuleNameSuffix + "'");
					Log.ErrorIf(RuleNameSuffix, string.IsNullOrEmpty(Panel), "Notification '" + Name + "' has no Panel.");
				}
		}
}
