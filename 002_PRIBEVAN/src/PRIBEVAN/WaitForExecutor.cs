using System;
using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// A macro that holds back its action while its wait condition is true for the tokens, e.g.
    /// a "set Motion" line waits until queued motions have played.
    /// </summary>
    public class WaitForExecutor : MacroExecutor
    {
        /// <summary> True while any WaitForExecutor is holding back its action. </summary>
        public static bool IsWaiting { get; private set; }

        private readonly Func<string[], bool> _waitWhile;

        public WaitForExecutor(string keyword, Action<string[]> action, Func<string[], bool> waitWhile, int minNumOfParams, int maxNumOfParams)
            : base(keyword, action, minNumOfParams, maxNumOfParams)
        {
            _waitWhile = waitWhile;
        }

        public override IEnumerator Execute(string[] tokens)
        {
            while (_waitWhile != null && _waitWhile(tokens))
            {
                IsWaiting = true;
                yield return null;
            }
            IsWaiting = false;

            yield return base.Execute(tokens);
        }
    }
}
