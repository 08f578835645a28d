/*
 * Two coroutines with the same flow. Each splits the node's tag on spaces, uses the second word as
 * a MailModalPanel name, extracts the raw content from the node text, finds that panel, and yields
 * on its WaitForNewMail. A tag with fewer than two words, or a panel that cannot be found, is
 * logged and ends the coroutine at once.
 */
namespace Lantaro.MyChild.Model
{

	using System.Collections;
	using PRIBEVAN;


	public class NotificationTagExecution : AbstractDialogueCoroutine
	{
		public override IEnumerator HandleTagExecution(Dialogue.Node tNode)
		{
			var tags = tNode.tag.Split(' ');

			// A tag with no space yields one word, so the panel name would be missing.
			if (tags.Length < 2)
			{
				Log.Error(
				"DialogueTags", "Unable to process TagExecutionerMail due to tags list having less than 2 entries");
				yield break;
			}

			var typeName = tags[1];
			var nodeText = tNode.text;

			nodeText = DialogueService.Instance.Settings.CoroutineSettings.ExtractRawContent(nodeText);

			var mailPanel = Game.Instance.FindByName<MailModalPanel>(typeName);

			if (mailPanel == null)
			{
				Log.Error(
					"Unable to find MailModalPanel by name " + typeName);
				yield break;
			}
			yield return mailPanel.WaitForNewMail(typeName,nodeText);

			// Yields one more time after the mail wait before the coroutine finishes.
			yield return null;
		}
	}

	public class TagExecutionerMail : AbstractDialogueCoroutine
	{
		public override IEnumerator HandleTagExecution(Dialogue.Node tNode)
		{
			var tags = tNode.tag.Split(' ');
			if (tags.Length < 2)
			{
				Log.Error(
					"DialogueTags", "Unable to process TagExecutionerMail due to tags list having less than 2 entries");
				yield break;
			}

			var panelName = tags[1];
			var rawText = DialogueService.Instance.Settings.CoroutineSettings.ExtractRawContent(tNode.text);

			var panel = Game.Instance.FindByName<MailModalPanel>(panelName);
			if (panel == null)
			{
				Log.Error("Unable to find MailModalPanel by name " + panelName);
				yield break;
			}

			// The word used to find the panel is also passed as the mail's type name.
			yield return panel.WaitForNewMail(panelName, rawText);
			yield return null;
		}
	}
}
