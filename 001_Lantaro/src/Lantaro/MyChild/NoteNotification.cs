/*
 * Notification rule for the note panel that always waits TutorialWaitTime (5 s), offers its text
 * for localisation, resolves rule names among the NoteNotification entries in MyChildRules, and
 * can be built directly from values through Create.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using PRIBEVAN;
	using PRIBEVAN.Notifications;
	using Model;

	[global::Model.DataModel]
	public class NoteNotification : NotePanelNotification, ILocaliseable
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
				DialogueModel.TextFiles.LocaliseableText.Create("Text", this.Name, this.Text, 90),
			};
		}

		protected override NotePanelNotification GetRule(string ruleName)
		{
			return GameRules<MyChildRules>.Get<NoteNotification>(ruleName);
		}

		/// <summary>
		/// Only fills in fields; the new object is not added to the rules.
		/// </summary>
		public static NoteNotification Create(string name, string panel, int priority, string text, string icon)
		{
			var result = new NoteNotification();
			result.Name = name;
			result.Panel = panel;
			result.Priority = priority;
			result.Text = text;
			result.Icon = icon;

			return result;
		}
	}
}
