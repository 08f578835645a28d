/*
 * A command that runs as a coroutine taking a callback, and can be paused, resumed or cancelled
 * through calls or a settable flag.
 */
using System;
using System.Collections;

namespace PRIBEVAN.Commands
{
    public interface ICoroutineCommand
    {
        bool IsPaused { get; set; }

        IEnumerator Run( Action callback );

        void Resume();

        void Pause();

        void Cancel();
    }
}
