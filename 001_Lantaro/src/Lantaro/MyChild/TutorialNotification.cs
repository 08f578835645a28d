/*
 * Notification rule for the upper panel that always waits TutorialWaitTime (5 s), offers both its
 * header and its text for localisation, resolves rule names among the TutorialNotification entries
 * in MyChildRules, and can be built from values through Create.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using System.Linq;
	using PRIBEVAN;
	using PRIBEVAN.Notifications;
	using Model;

	[global::Model.DataModel]
	public class TutorialNotification : UpperPanelNotification, ILocaliseable
	{
		public const float TutorialWaitTime = 5.0f;

		protected override float WaitTime
		{
			get { return TutorialWaitTime; }
		}

		public List<DialogueModel.TextFiles.LocaliseableText> GetTextsForLocalising()
		{
			return new List<DialogueModel.TextFiles.LocaliseableText>()
			{
				DialogueModel.TextFiles.LocaliseableText.Create("Header", this.Name, this.Header, 15),
				DialogueModel.TextFiles.LocaliseableText.Create("Text", this.Name, this.Text, 120),
			};
		}

		protected override UpperPanelNotification GetRule(string ruleName)
		{
			return GameRules<MyChildRules>.Get<TutorialNotification>(ruleName);
		}

		public static TutorialNotification Create(string name, string panel, int priority, string text, string header, string icon, IEnumerable<string> images)
		{
			var result = new TutorialNotification();
			result.Name = name;
			result.Panel = panel;
			result.Priority = priority;
			result.Header = header;
			result.Text = text;
			result.Icon = icon;
			// ToArray copies the images, so later changes to the source sequence do not reach the
			// notification; a null sequence throws.
			result.Images = images.ToArray();

			return result;
		}
	}
}
