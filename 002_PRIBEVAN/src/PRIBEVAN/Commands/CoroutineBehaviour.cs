/*
 * Abstract component for commands that run as coroutines and can be paused, resumed and cancelled.
 * Run takes a callback and returns the enumerator to run. Only IsPaused is implemented here, as a
 * serialized flag; Pause, Resume and Cancel are left to subclasses.
 */
using System.Collections;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public abstract class CoroutineBehaviour : ManagedBehaviour, ICoroutineCommand
    {
        [SerializeField]
        private bool _isPaused = false;

        public abstract void Cancel();

        public bool IsPaused
        {
            get { return _isPaused; }
            set { _isPaused = value; }
        }

        public abstract void Pause();

        public abstract void Resume();

        public abstract IEnumerator Run(System.Action callback);
    }
}
