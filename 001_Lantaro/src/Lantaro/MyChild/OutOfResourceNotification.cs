namespace Lantaro.MyChild
{
	using PRIBEVAN;

	/// <summary>
	/// Tells the player that a resource, such as money, has run out.
	/// </summary>
	[global::Model.DataModel]
	public class OutOfResourceNotification : UpperPanelNotification
	{
		protected override UpperPanelNotification GetRule(string ruleName)
		{
			return GameRules<MyChildRules>.Get<OutOfResourceNotification>(ruleName, false);
		}
	}
}
