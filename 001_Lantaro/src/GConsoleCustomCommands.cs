/*
 * Registers debug console commands once the game has loaded, each pairing a command name with a
 * handler that takes the raw argument string and returns text for the console to print. The
 * handlers keep no state of their own and act through global singletons: game time, activities,
 * dialogue, the Live2D model, book pages and the game rules. Each handler parses its own argument,
 * as a space-separated pair, an integer day, an enum name or a plain key. Day changes are checked
 * against the configured IDayConfig entries before the date is updated.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using Audio;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using static Live2DDictionaryMapping;
using Event = Lantaro.MyChild.Macro.Event;
using Random = UnityEngine.Random;

public class GConsoleCustomCommands : ManagedBehaviour
{
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        // The suggestion arrays passed to AddCommand are built once here, so they reflect only the
        // rules and dictionaries present at this call.
        GConsole.AddCommand("changeday", "Change day to another", ChangeDay, "Help",  GameRules<MyChildRules>.Instance.GetValues<IDayConfig>().Select(t => t.Day.ToString()).ToArray());
		GConsole.AddCommand("inventory", "get inventory stuff", GetInventory, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameInventory>());
		GConsole.AddCommand("listmandatory", "List mandatory activities", ListMandatory);
		GConsole.AddCommand("major", "Set Major period", SetMajor, "Help", Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)));
		GConsole.AddCommand("clearcurrentmandatory", "Clear current mandatory activity", ClearCurrentMandatory);
		GConsole.AddCommand("clearAllMandatory", "Clear current mandatory activity", ClearAllMandatory);
		// The lambda ignores the console argument and only calls GetDebugPosition.
		GConsole.AddCommand("logDialogue", "Clear current mandatory activity", s => DialogueService.Instance.GetDebugPosition());
		GConsole.AddCommand("motion", "Play motion", PlayMotion, "Help", Live2DMotionDictionary.Keys.ToArray());
		GConsole.AddCommand("param", "Change live2d parameter", SetLive2DParam, "Help", Live2DParameterDictionary.Keys.ToArray());
		GConsole.AddCommand("page", "Spawn page", SpawnPage, "Help", GameRules<MyChildRules>.Instance.GetKeys<PageRule>());
		GConsole.AddCommand("eval", "Run evaluator", Evaluator, "Help", DialogueService.Instance.Settings.EvaluatorSettings.Keys);
		GConsole.AddCommand("nextday", "Change to next day", NextDay);
		GConsole.AddCommand("previousday", "Change to next day", PreviousDay);
		GConsole.AddCommand("canceldialogue", "Cancel ongoing dialogue", CancelDialogue);
		// The fixed suggestions match the two names ChangeChild accepts.
		GConsole.AddCommand("child", "Change to child", ChangeChild, "Help", new[] { "Klaus", "Karin" });
	}

	private string ListMandatory(string s1)
	{
		string a = "Current mandatory tasks : ";
		foreach (ActivityService.MandatoryActivity mandatoryActivity in ActivityService.Instance.CurrentMandatoryActivities)
		{
			// Each activity is added after a tab and ends with a newline; with no activities only
			// the header comes back.
			a = a + "\t" + mandatoryActivity.fullName + "\n";
		}
		return a;
	}

	private string ChangeChild(string s1)
	{
		string text = s1;
		// The comparison is exact and case-sensitive, so "klaus" is rejected and the property is
		// left as it was.
		if (text != "Klaus" && text != "Karin")
		{
			return "\"" + text + "\" is invalid child name";
		}
		GlobalProperties.Set<string>("ChosenCharacter", text, true);
		return "Changing child to " + text;
	}

	private string NextDay(string s1)
	{
		// Unlike PreviousDay, the next day is not checked against the IDayConfig entries before
		// the date is updated.
		int day = GameTimeService.Instance.GetNextDay();
		GameTimeService.Instance.UpdateDate(day, true, true);
		return "Changing to day " + day;
	}

	private string PreviousDay(string s1)
	{
		int num = GameTimeService.Instance.GetPreviousDay();
		List<IDayConfig> list = GameRules<MyChildRules>.Get<IDayConfig>();
		// The day is refused when no IDayConfig has it, which stops stepping back past the first
		// configured day.
		if (list.All((IDayConfig t) => t.Day != num))
		{
			return "Can't go further back";
		}
		GameTimeService.Instance.UpdateDate(num, true, true);
		return "Changing to day " + num;
	}

	private string CancelDialogue(string s1)
	{
		if (!Dialogue.Instance.IsRunning)
		{
			return string.Empty;
		}
		Dialogue.Instance.Stop();
		// After stopping, completion listeners still receive "Canceled", as they would at the end
		// of a chat; the console gets an empty reply either way.
		Dialogue.Instance.OnChatComplete.Invoke("Canceled");
		return string.Empty;
	}

	private string Evaluator(string s)
	{
		string[] array = s.Split(new char[]
		{
			' '
		});
		string text = array[0];
		string text2 = string.Empty;
		// Splitting on single spaces makes the first token the evaluator name and the rest its
		// arguments, so "x 1 2" gives name "x" and arguments ["1","2"]; the first Evaluate
		// argument is always the empty text2.
		string[] array2 = array.Skip(1).ToArray<string>();
		DialogueEvaluator evaluator = DialogueService.Instance.Settings.EvaluatorSettings.GetEvaluator(text);
		if (evaluator == null)
		{
			return "Couldn't find evaluator by name " + text + string.Empty;
		}
		return evaluator.Evaluate(text2, array2).ToString();
	}

	private string SpawnPage(string s)
	{
		BookPageSpawner bookPageSpawner = Game.Find<BookPageSpawner>();
		if (bookPageSpawner == null)
		{
			return "Unable to find BookPageSpawner";
		}
		bookPageSpawner.SpawnPage(s);
		return string.Empty;
	}

	private string SetLive2DParam(string s)
	{
		string[] array = s.Split(new char[]
		{
			' '
		});
		// Exactly two tokens are needed, so a doubled space ("a  0.5" splits into "a", "", "0.5")
		// fails this check.
		if (array.Length != 2)
		{
			return "Invalid length of parameters, wanted 2";
		}
		string key = array[0];
		float value;
		// float.TryParse reads the number using the current culture's number format.
		if (!float.TryParse(array[1], out value))
		{
			return "Can't parse " + array[1] + " to float";
		}
		if (!Live2DParameterDictionary.ContainsKey(key))
		{
			return "Invalid param name";
		}
		LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
		// The console key is mapped through Live2DParameterDictionary to the value the model's
		// UpdateParam receives.
		model.UpdateParam(Live2DParameterDictionary[key], value);
		return string.Empty;
	}

	private string PlayMotion(string s)
	{
		// The raw argument is written to the "Motion" global property without any check against
		// the motion dictionary.
		GlobalProperties.Set<string>("Motion", s);
		return string.Empty;
	}

	private string ClearAllMandatory(string s)
	{
		ActivityService.Instance.ClearMandatoryActivities();
		return string.Empty;
	}

	private string ClearCurrentMandatory(string s)
	{
		ActivityService.Instance.ClearCurrentMandatoryActivity();
		return string.Empty;
	}

	private string SetMajor(string param)
	{
		PRIBEVAN.GameTime.TimeOfDayPeriod period;
		// Parsing ignores case, so any casing of a period name is accepted.
		if (Enum.TryParse(param, true, out period))
		{
			GameTimeService.Instance.UpdatePeriod(period, 1, true);
			return "Changed to period " + period;
		}
		return "Unable to parse \"" + param + "\" to TimeOfDayPeriod";
	}

	private string GetInventory(string param)
	{
		if (!GameRules<MyChildRules>.Contains<GameInventory>(param))
		{
			return "Found no inventory : " + param;
		}
		GameInventory gameInventory = GameRules<MyChildRules>.Get<GameInventory>(param, false);
		string text = "Items in inventory : " + gameInventory.Name;
		// The pad width is whatever FindMax gives for the item name lengths; with width 6, key
		// "Cup" and count 2 the line becomes "Cup... - 2".
		int padding = gameInventory.Items.FindMax((GameItem x) => x.Name.Length);
		// Rows come from _itemCount, not from Items, which only sets the width.
		foreach (KeyValuePair<string, int> pair in gameInventory._itemCount)
		{
			text = text + "\t" + pair.Key.PadRight(padding, '.') + " - " + pair.Value + "\n";
		}
		return text;
	}

	private string ChangeDay(string param)
	{
		int day = -1;
		if (!int.TryParse(param, out day))
		{
			return "Unable to parse " + param + " to integer";
		}
		IDayConfig dayConfig =
			GameRules<MyChildRules>.Get<IDayConfig>().FirstOrDefault(t => t.Day == day);
		if (dayConfig != null)
		{
			foreach (string s in dayConfig.DirectStartSetupMacros)
			{
				// The day's setup macros run in list order before the date changes.
				ActivityService.Instance.FoundAndRunMacro(s);
			}
			GameTimeService.Instance.UpdateDate(dayConfig.Day, true, true);
			return "Changing to day " + dayConfig.Day;
		}
		return string.Concat(new object[]
		{
			"Can't find dayconfig with day value ",
			day,
			", closest day is ",
			GameRules<MyChildRules>.Get<IDayConfig>().OrderBy(t => Mathf.Abs(day - t.Day)).First().Day
		});
	}
}
