using System;

namespace PRIBEVAN
{
    /// <summary>
    /// A named test that dialogue conditions can call, such as "Shop.HasItem(Apple)". The subject
    /// is the part before the dot and may be empty; the parameters are the values in brackets.
    /// </summary>
    public class DialogueEvaluator
    {
        public string FunctionName { get; private set; }
        /// <summary> Subject and parameters of the call being evaluated. </summary>
        public string SubjectID { get; private set; }
        public string[] Parameters { get; private set; }

        private readonly Func<DialogueEvaluator, bool> _function;
        private readonly int _expectedParameterCount;
        private readonly int _infiniteParameterMaxIndex;

        /// <summary>
        /// Takes exactly expectedParameterCount parameters, or, when infiniteParameterMaxIndex is
        /// set, any count from expectedParameterCount up to infiniteParameterMaxIndex.
        /// </summary>
        public DialogueEvaluator(string functionName, Func<DialogueEvaluator, bool> function, int expectedParameterCount = 0, int infiniteParameterMaxIndex = 0)
        {
            FunctionName = functionName;
            _function = function;
            _expectedParameterCount = expectedParameterCount;
            _infiniteParameterMaxIndex = infiniteParameterMaxIndex;
        }

        public bool IsValid(string[] parameters)
        {
            int count = parameters == null ? 0 : parameters.Length;
            if (_infiniteParameterMaxIndex > 0)
            {
                return count >= _expectedParameterCount && count <= _infiniteParameterMaxIndex;
            }
            return count == _expectedParameterCount;
        }

        public bool Evaluate(string subjectID, string[] parameters)
        {
            if (!IsValid(parameters))
            {
                Log.Error("Dialogue", "Evaluator '" + FunctionName + "' got " + (parameters == null ? 0 : parameters.Length) + " parameters, expected " + _expectedParameterCount
                    + (_infiniteParameterMaxIndex > 0 ? " to " + _infiniteParameterMaxIndex : string.Empty));
                return false;
            }

            SubjectID = subjectID;
            Parameters = parameters ?? new string[0];
            return _function(this);
        }
    }
}
