/*
 * Base for handlers that run a dialogue node's tags as a coroutine.
 */
using System.Collections;
using PRIBEVAN;

namespace PRIBEVAN {
    public abstract class AbstractDialogueCoroutine
    {
        public abstract IEnumerator HandleTagExecution(Dialogue.Node tNode);
    }
}
