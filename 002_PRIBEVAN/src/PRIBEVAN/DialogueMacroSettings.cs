using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Macro executors by keyword. Keywords match ignoring case, so "Spawn" finds "spawn".
    /// </summary>
    public class DialogueMacroSettings
    {
        private readonly Dictionary<string, MacroExecutor> _executors = new Dictionary<string, MacroExecutor>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<string> Keys { get { return _executors.Keys; } }

        public void AddMacroExecutor(MacroExecutor executor)
        {
            if (_executors.ContainsKey(executor.Keyword))
            {
                Log.Error("Dialogue", "Macro '" + executor.Keyword + "' is already added; use ReplaceMacroExecutor to change it");
                return;
            }
            _executors.Add(executor.Keyword, executor);
        }

        public void ReplaceMacroExecutor(MacroExecutor executor)
        {
            _executors[executor.Keyword] = executor;
        }

        public bool Exists(string keyword)
        {
            return !string.IsNullOrEmpty(keyword) && _executors.ContainsKey(keyword);
        }

        /// <summary> Null when no macro has the keyword or it is not a T. </summary>
        public T GetMacroExecutor<T>(string keyword) where T : MacroExecutor
        {
            MacroExecutor executor;
            if (string.IsNullOrEmpty(keyword) || !_executors.TryGetValue(keyword, out executor))
            {
                return null;
            }
            return executor as T;
        }
    }
}
