using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIBEVAN
{
    /// <summary>
    /// Coroutines keyed by the first word of a node's tags (e.g. "MAIL"). A node tagged with a
    /// key is handed to its coroutine instead of being played line by line.
    /// </summary>
    public class DialogueCoroutineSettings
    {
        private readonly Dictionary<string, AbstractDialogueCoroutine> _coroutines = new Dictionary<string, AbstractDialogueCoroutine>(StringComparer.OrdinalIgnoreCase);

        public void AddCoroutine(string tag, AbstractDialogueCoroutine coroutine)
        {
            _coroutines[tag] = coroutine;
        }

        public bool TryGetCoroutine(string tag, out AbstractDialogueCoroutine coroutine)
        {
            coroutine = null;
            return !string.IsNullOrEmpty(tag) && _coroutines.TryGetValue(tag, out coroutine);
        }

        /// <summary>
        /// The plain text of a node body: commands, links and line tags removed, blank lines
        /// dropped, the rest trimmed and joined with new lines.
        /// </summary>
        public string ExtractRawContent(string nodeText)
        {
            if (string.IsNullOrEmpty(nodeText))
            {
                return string.Empty;
            }

            string text = Regex.Replace(nodeText, @"<<.*?>>|\[\[.*?\]\]", string.Empty);
            var lines = text.Split('\n')
                            .Select(line => Dialogue.SplitLineKey(line.Trim(), out _))
                            .Where(line => line.Length > 0);
            return string.Join("\n", lines);
        }
    }
}
