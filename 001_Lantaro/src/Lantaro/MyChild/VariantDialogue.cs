/*
 * Base rule for a dialogue that picks one of several localisation keys and their index-aligned
 * texts without repeating. _unspokenText holds the keys not yet used in the current cycle and is
 * refilled from _localisationKeys whenever it is empty. GetDialogue asks the overridable
 * GetNextUnspokenDialogue for a key, finds that key's index in _localisationKeys, and returns the
 * text at that index. The default picks uniformly among unspoken keys and removes the pick, so
 * each key is used once per cycle. The unspoken list is part of the JSON data.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using System.Linq;
	using PRIBEVAN;
	using PRIBEVAN.Storage;
	using UnityEngine;
	using Newtonsoft.Json;
	using Utils;

	public abstract class VariantDialogue : AbstractRule, IVariantDialogue
	{
		[JsonProperty]
		public bool IsLocalised { get; private set; }

		[JsonProperty("LocContexts")]
		protected List<string> _locContexts { get; set; }

		[JsonProperty("Localisation")]
		protected List<string> _localisationKeys { get; set; }

		[JsonProperty("Text")]
		protected List<string> _text { get; set; }

		[JsonProperty("Unspoken")]
		protected List<string> _unspokenText { get; set; }

		[JsonIgnore]
		protected System.Random _rng;

		[JsonIgnore]
		public IEnumerable<string> LocContexts { get { return _locContexts; } }

		[JsonIgnore]
		public IEnumerable<string> Keys { get { return _localisationKeys; } }

		[JsonIgnore]
		public IEnumerable<string> Text { get { return _text; } }

		[JsonIgnore]
		public IEnumerable<string> UnspokenText { get { return _unspokenText; } }

		public bool IsUnspoken(string dialogueKey)
		{
			return _unspokenText.Contains(dialogueKey);
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();

			if (_text == null)
			{
				_text = new List<string>();
			}

			// The seed is the hash code of the current time's text.
			_rng = new System.Random(System.DateTime.Now.ToString().GetHashCode());
			// Loaded data that already has unspoken keys keeps its place in the cycle.
			if (_unspokenText.IsNullOrEmpty())
			{
				ForceRefreshUnspokenKeys();
			}
		}

		public string GetLocalisationContextAt(int index)
		{
			if (_locContexts.ExistsAt(index))
			{
				return _locContexts[index];
			}

			Log.Error("No localisation context at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public string GetLocalisationKeyAt(int index)
		{
			if (_localisationKeys.ExistsAt(index))
			{
				return _localisationKeys[index];
			}

			Log.Error("No localisation key at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public string GetTextAt(int index)
		{
			if (_text.ExistsAt(index))
			{
				return _text[index];
			}

			Log.Error("No text at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public void AddLocalisations(
			bool isLocalised, IEnumerable<string> contexts)
		{
			_locContexts = new List<string>(contexts);
			IsLocalised = isLocalised;
		}

		public string GetDialogue()
		{
			var key = GetNextUnspokenDialogue();

			var i = _localisationKeys.IndexOf(key);
			// A key that is not in _localisationKeys, such as the empty string a contextual pick
			// returns on failure, yields the literal "Error".
			if (i == - 1)
			{
				Log.Error("Could not find index of localisation key: " + key);
				return "Error";
			}
			string text = _text[i];

			// Only for the "End" rule: a lone "." is swapped for the full-width Chinese stop when
			// the language is "Chinese".
			if(Name == "End" && text == "." && LocalisationService.Instance.Language == "Chinese")
			{
				text = "。";
			}
			return text;
		}

		protected virtual string GetNextUnspokenDialogue()
		{
			return GetNextRandomUnspokenDialogue();
		}


		private string GetNextRandomUnspokenDialogue()
		{
			// Refreshing first keeps the list non-empty whenever any localisation keys exist.
			RefreshUnspokenKeys();
			var index = _rng.Next(0, _unspokenText.Count);
			var key = _unspokenText[index];
			_unspokenText.RemoveAt(index);
			return key;
		}

		protected void RefreshUnspokenKeys()
		{
			if (_unspokenText.IsNullOrEmpty())
			{
				ForceRefreshUnspokenKeys();
			}
		}

		protected void ForceRefreshUnspokenKeys()
		{
			// Copies the list, so removing spoken keys never alters _localisationKeys.
			_unspokenText = new List<string>( _localisationKeys);
			Log.ErrorIf(
				"Dialogue",
				_localisationKeys.IsEnumerableNullOrEmpty(),
				"There are is dialogue for '" + Name + "' for the dialogue " + Name);
		}
	};
}
