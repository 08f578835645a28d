/*
 * Coroutine control for a behaviour: it pauses and resumes its coroutines, starts pausable ones,
 * and waits or delays a callback, each start returning a Unity Coroutine handle.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PRIBEVAN
{
    public interface IManagedCoroutine
    {
        bool IsCoroutinePaused { get; }
        bool IsCoroutineStopped { get; }

        void PauseCoroutine();
        void ResumeCoroutine();

        Coroutine StartPausableCoroutine( IEnumerator coroutine );
        Coroutine PauseForSeconds( float seconds );
        Coroutine WaitForSeconds( float seconds, Func<bool> breakOut = null );
        /// <summary>
        /// breakOut defaults to null, so callers may leave out the early-exit check.
        /// </summary>
        Coroutine AfterSeconds( float seconds, Action callback, Func<bool> breakOut = null );
    }
}
