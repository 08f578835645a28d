using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Evaluators by function name, for dialogue conditions such as "&lt;&lt;if HasTime()&gt;&gt;".
    /// </summary>
    public class DialogueEvaluatorSettings
    {
        private readonly Dictionary<string, DialogueEvaluator> _evaluators = new Dictionary<string, DialogueEvaluator>(StringComparer.OrdinalIgnoreCase);

        public string[] Keys { get { return _evaluators.Keys.ToArray(); } }

        public void AddEvaluator(DialogueEvaluator evaluator)
        {
            _evaluators[evaluator.FunctionName] = evaluator;
        }

        /// <summary> Null when no evaluator has the name. </summary>
        public DialogueEvaluator GetEvaluator(string functionName)
        {
            DialogueEvaluator evaluator;
            if (string.IsNullOrEmpty(functionName) || !_evaluators.TryGetValue(functionName, out evaluator))
            {
                return null;
            }
            return evaluator;
        }
    }
}
