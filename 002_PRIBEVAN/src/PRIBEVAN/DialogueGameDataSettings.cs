/*
 * Holds one DataReplacer per marker character. Adding under a marker that is already taken
 * replaces the old entry, and a plain Func is first wrapped in a DataReplacer. Every lookup goes
 * through GetDataReplacerObject, so a missing marker logs one error. GetDataReplacer and
 * GetDataReplacerT2 then return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Game-data replacers by their marker character, e.g. '%' for "%Name" and '&amp;' for
    /// "&amp;Gold".
    /// </summary>
    public class DialogueGameDataSettings
    {
        private readonly Dictionary<char, DataReplacer> _replacers = new Dictionary<char, DataReplacer>();

        /// <summary> The marker characters, in the order they were added. </summary>
        public char[] Keys { get { return _replacers.Keys.ToArray(); } }

        public void AddDataReplacer(char marker, DataReplacer replacer)
        {
            // The indexer assignment overwrites silently, so a second replacer for the same marker
            // takes the place of the first rather than throwing.
            _replacers[marker] = replacer;
        }

        public void AddDataReplacer(char marker, Func<string, string> replacer)
        {
            AddDataReplacer(marker, new DataReplacer(replacer));
        }

        public DataReplacer GetDataReplacerObject(char marker)
        {
            DataReplacer replacer;
            // A missing marker leaves replacer null, and that null is returned.
            if (!_replacers.TryGetValue(marker, out replacer))
            {
                Log.Error("Dialogue", "No data replacer for the marker '" + marker + "'");
            }
            return replacer;
        }

        public Func<string, string> GetDataReplacer(char marker)
        {
            var replacer = GetDataReplacerObject(marker);
            return replacer == null ? null : replacer.Replacer;
        }

        public Func<string, string, string> GetDataReplacerT2(char marker)
        {
            var replacer = GetDataReplacerObject(marker);
            return replacer == null ? null : replacer.ReplacerT2;
        }
    }
}
