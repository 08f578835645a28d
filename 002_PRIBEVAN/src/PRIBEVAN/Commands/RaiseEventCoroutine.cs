/*
 * Raises a game event only after another coroutine command finishes. RunInternal starts a wrapper
 * coroutine on the Game singleton that yields the inner command's enumerator with
 * RunAfterCoroutine as its callback, so the event fires when the inner command calls back. Pause,
 * Resume and IsPaused forward to the inner command; Cancel also stops the wrapper.
 */
using System.Collections;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class RaiseEventCoroutine : RaiseEventCommand, ICoroutineCommand
    {
        private ICoroutineCommand _coroutine;
        private Coroutine _routine;

        public RaiseEventCoroutine(string eventName, ManagedBehaviour invoker, ICoroutineCommand coroutine) : base(eventName, invoker)
        {
            _coroutine = coroutine;
            Log.ErrorIf("Command", this._invoker == null, "Event Command specified an invoker, but the value was null");
        }

        void RunAfterCoroutine()
        {
            if (this._invoker == null)
            {
                // Flattened Fire Event
                GameEventService.Fire(this._eventName, (ManagedBehaviour)this.parent);
            }
            else
            {
                GameEventService.Fire(this._eventName, this._invoker);
            }
        }

        protected override void RunInternal()
        {
            // The handle is kept so Cancel can stop the wrapper; hosting it on the Game singleton
            // keeps it apart from the invoker's GameObject.
            _routine = Singleton<Game>.Instance.StartCoroutine(Run(RunAfterCoroutine));
        }

        public bool IsPaused
        {
            get
            {
                return _coroutine.IsPaused;
            }
            set
            {
                _coroutine.IsPaused = value;
            }
        }

        public IEnumerator Run(System.Action callback)
        {
            // Yielding an IEnumerator makes Unity run it as a nested coroutine; the lambda guards
            // against a null callback.
            yield return _coroutine.Run(() => { if (callback != null) { callback(); } });
        }

        public void Pause()
        {
            _coroutine.Pause();
            // Setting IsPaused writes through to the inner command as well.
            IsPaused = true;
        }

        public void Resume()
        {
            _coroutine.Resume();
            IsPaused = false;
        }

        /// <summary>
        /// Stops the wrapper coroutine that was started on the Game singleton.
        /// </summary>
        public void Cancel()
        {
            _coroutine.Cancel();
            IsPaused = false;
            if (_routine != null)
            {
                Singleton<Game>.Instance.StopCoroutine(_routine);
                // Clearing the handle makes a second Cancel skip StopCoroutine.
                _routine = null;
            }
        }
    }
}
