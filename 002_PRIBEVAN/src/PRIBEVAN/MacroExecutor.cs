using System;
using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs one macro keyword of a dialogue or rule line, such as "add item Apple". The token
    /// counts include the keyword itself, so "add item Apple" has three tokens.
    /// </summary>
    public class MacroExecutor
    {
        public string Keyword { get; private set; }
        public int MinNumOfParams { get; private set; }
        public int MaxNumOfParams { get; private set; }

        private readonly Action<string[]> _action;

        /// <summary> A fixed-length macro, where min and max are equal. </summary>
        public MacroExecutor(string keyword, Action<string[]> action, int tokenRange) : this(keyword, action, tokenRange, tokenRange)
        {
        }

        public MacroExecutor(string keyword, Action<string[]> action, int minNumOfParams, int maxNumOfParams)
        {
            Keyword = keyword;
            _action = action;
            MinNumOfParams = minNumOfParams;
            MaxNumOfParams = maxNumOfParams;
        }

        public bool IsVerified(string[] tokens)
        {
            return tokens != null && tokens.Length >= MinNumOfParams && tokens.Length <= MaxNumOfParams;
        }

        /// <summary>
        /// Gets the whole token array, keyword at index 0. The action runs on the first step, so a
        /// coroutine started with it has run the macro when StartCoroutine returns.
        /// </summary>
        public virtual IEnumerator Execute(string[] tokens)
        {
            if (_action != null)
            {
                _action(tokens);
            }
            yield break;
        }
    }
}
