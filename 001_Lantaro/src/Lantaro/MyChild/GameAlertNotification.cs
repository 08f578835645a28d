/*
 * An upper-panel notification whose rule lookups resolve to GameAlertNotification entries in the
 * MyChild rule set.
 */
namespace Lantaro.MyChild
{
	using PRIBEVAN;
	using PRIBEVAN.Storage;
	using global::Model;
	using UnityEngine;

	[DataModel]
	public class GameAlertNotification : UpperPanelNotification
	{
		protected override UpperPanelNotification GetRule(string ruleName)
		{
			return GameRules<MyChildRules>.Get<GameAlertNotification>(ruleName);
		}
	}

}
