/*
 * Adds per-key gating to variant dialogue. Each localisation key can have property conditions and
 * named evaluator functions, loaded from JSON. OnInitialise gives every non-empty key an entry in
 * both dictionaries, and OnProcess processes each condition. GetNextUnspokenDialogue then picks at
 * random among keys that are unspoken and pass every gate (IsAvailable). Random mode removes the
 * picked key and refills the pool once when nothing qualifies. RandomRepeated mode never removes
 * keys. GetConditionalString renders a key's gates as one readable expression.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using PRIBEVAN;
	using global::Model;
	using System;
	using System.Linq;
	using System.Text;
	using Newtonsoft.Json;
	using UnityEngine;
	using System.Diagnostics;


	[DataModel(typeof(GameProperty))]
	public class ContextualDialogue : VariantDialogue, IContextualDialogue
	{
		[JsonProperty("Conditions")]
		private Dictionary<string, List<GamePropertyCondition>> _conditions { get; set; }
		[JsonProperty("Evaluators")]
		private Dictionary<string, List<string>> _evaluators { get; set; }
		[JsonProperty]
		public ContextualDialogueMode Mode { get; private set; }


		[JsonIgnore]
		public int KeyCount { get { return _text.Count; } }
		public string GetIdentifierOf(string contextualText)
		{
			// Matches text case-insensitively against _text, relying on _text being index-aligned
			// with _localisationKeys.
			for (var i = 0; i < KeyCount; i++)
			{
				if (contextualText.Equals(_text[i], StringComparison.OrdinalIgnoreCase))
				{
					return GetContextualdentifier(i);
				}
			}
			return string.Empty;
		}

		public string GetLocalisationIdentifierOf(string contextualText)
		{

			for (var i = 0; i < KeyCount; i++)
			{
				if (contextualText.Equals(_text[i], StringComparison.OrdinalIgnoreCase))
				{
					return _localisationKeys[i];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Identifiers are one-based: for index 2 the result is Name + "_3". An out-of-range index
		/// is logged and becomes -1, which gives Name + "_0".
		/// </summary>
		public string GetContextualdentifier(int index)
		{
			if (index < 0 || index >= KeyCount)
			{
				Log.Error(
					"Contextual", index + " is outside the bounds for the contextual " + Name, null);

				index = -1;
			}
			return Name + "_" + (index + 1);
		}

		public string GetConditionalString(int index)
		{
			var key = GetContextualdentifier(index);
			return GetConditionalString(key);
		}

		public string GetConditionalString(string conditionKey)
		{
			// The Dictionary indexer throws KeyNotFoundException when conditionKey has no entry.
			var conditions = _conditions[conditionKey];
			var builder = new StringBuilder();
			if (!conditions.IsNullOrEmpty())
			{
				// Conditions are joined with " && ". Evaluator names are then appended inside one
				// pair of parentheses with nothing between them, so conditions [c1, c2] and
				// evaluators [e1, e2] give "c1 && c2 && (e1e2)".
				builder.Append(conditions[0].ToString());
				for (var i = 1; i < conditions.Count; i++)
				{
					builder.Append(" && ");
					var condition = conditions[i];
					builder.Append(condition);
				}
			}

			if (!_evaluators.IsNullOrEmpty() && _evaluators.ContainsKey(conditionKey) && !_evaluators[conditionKey].IsNullOrEmpty())
			{
				if (builder.Length != 0)
				{
					builder.Append(" && ");
				}
				builder.Append("(");

				var evaluators = _evaluators[conditionKey].ToArray();
				var evaluator = evaluators[0];
				builder.Append(evaluator);

				for (var i = 1; i < evaluators.Length; i++)
				{
					var functionName = evaluators[i];
					builder.Append(functionName);
				}

				builder.Append(")");
			}

			var result = builder.ToString();
			
			Log.ErrorIf(
				"Dialogue",
				!string.IsNullOrEmpty(result),
				"Contextual Dialogue: " + Name + " has condition: "  + result);

			return result;
		}

		/// <summary>
		/// ConditionalAttribute removes calls to this method from builds where UNITY_EDITOR is not
		/// defined.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void Setup(
			string name,
			IEnumerable<string> localisationKeys,
			IEnumerable<string> texts,
			ContextualDialogueMode mode,
			Dictionary<string, List<GamePropertyCondition>> conditions,
			Dictionary<string, List<string>> evaluators)
		{
			Name = name;
			Mode = mode;
			_localisationKeys = new List<string>(localisationKeys);
			_text = new List<string>(texts);
			_conditions = conditions;
			_evaluators = evaluators;

			PreProcess();
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();

			if (_conditions == null)
			{
				_conditions = new Dictionary<string, List<GamePropertyCondition>>();
			}

			if (_evaluators == null)
			{
				_evaluators = new Dictionary<string, List<string>>();
			}

			foreach (var localisationKey in _localisationKeys)
			{
				// Empty or null keys are logged and get no dictionary entries, so IsUnrestricted
				// would throw on them.
				if (string.IsNullOrEmpty(localisationKey))
				{
					Log.Error("Localisation key is NULL for contextual dialogue: " + Name);
					continue;
				}
				
				if (!_conditions.ContainsKey(localisationKey))
				{
					_conditions.Add(localisationKey, new List<GamePropertyCondition>());
				}
				if (!_evaluators.ContainsKey(localisationKey))
				{
					_evaluators.Add(localisationKey, new List<string>());
				}
			}
		}

		protected override void OnProcess()
		{
			base.OnProcess();

			// Iterates a snapshot of the keys, not the live key collection.
			foreach (var localisationKey in _conditions.Keys.ToArray())
			{
				var conditionsPerKey = _conditions[localisationKey];
				foreach (var condition in conditionsPerKey)
				{
					condition.Process();
				}
			}
		}

		protected override string GetNextUnspokenDialogue()
		{
			switch (Mode)
			{
				case ContextualDialogueMode.Random:
					return GetNextRandomUnspokenDialogue();

				case ContextualDialogueMode.RandomRepeated:
					return GetNextRandomDialogue();

				default:
					Log.Error("Dialogue", "Mode not implemented: " + Mode);
					return string.Empty;
			}
		}

		public bool IsAvailable(string dialogueKey)
		{
			return IsUnspoken(dialogueKey) && IsUnrestricted(dialogueKey);
		}

		public bool IsUnrestricted(string dialogueKey)
		{
			var conditions = _conditions[dialogueKey];
			var evaluators = _evaluators[dialogueKey];
			foreach (var condition in conditions)
			{
				// A condition whose property is not registered is logged and skipped, so it never
				// blocks the line.
				if (!GlobalProperties.Has(condition.Name))
				{
					Log.Error("Dialogue", "Property does not exist with the name '" + condition.Name + "'");
					continue;
				}

				var result = GlobalProperties.Instance[condition.Name];

				if (!result.Evaluate(condition))
				{
					return false;
				}
			}

			foreach (var evaluatorName in evaluators)
			{
				// An unknown evaluator name blocks the line, as does any evaluator returning
				// false.
				if (!Dialogue.IsEvaluatorValid(evaluatorName) || !Dialogue.RunEvaluatorFunction(evaluatorName))
				{
					return false;
				}
			}
			return true;
		}

		private string GetNextRandomDialogue()
		{
			RefreshUnspokenKeys();
			var availableTexts = _unspokenText.FindAll(IsAvailable);

			Log.ErrorIf(
				"Dialogue",
				availableTexts.Count == 0, "There are no available dialogues left for '" + Name + "'");

			if (availableTexts.Count == 0)
			{
				return string.Empty;
			}

			// Random.Next has an exclusive upper bound, so the index is always within
			// availableTexts.
			var index = _rng.Next(0, availableTexts.Count);
			var key = availableTexts[index];

			return key;
		}

		private string GetNextRandomUnspokenDialogue()
		{
			RefreshUnspokenKeys();

			var availableTexts = _unspokenText.FindAll(IsAvailable);

			if (availableTexts.Count == 0)
			{
				// The forced refill also restores keys already spoken this cycle. If none of them
				// qualifies either, an empty string is returned.
				ForceRefreshUnspokenKeys();
				availableTexts = _unspokenText.FindAll(IsAvailable);
				if (availableTexts.Count == 0)
				{
					Log.Error("Dialogue","There are no valid dialogue options that fit all conditions for " + this.Name);
					return string.Empty;
				}
			}

			var index = _rng.Next(0, availableTexts.Count);
			var key = availableTexts[index];
			// Removes by value because the index refers to the filtered list, not to
			// _unspokenText.
			_unspokenText.Remove(key);
			return key;
		}
	};
}
