/*
 * Handler that waits a set delay before running its commands. Run or StartTimer loads
 * RemainingTime from Delay and sets IsRunning; Update counts it down by frame time while the game
 * is ready, and once it is at or below zero stops the timer, calls TimerCompleted, runs the base
 * handler, on a remembered GameObject if one was given, and raises the completion event. The start
 * and completion UnityEvents are created in OnAwake, so listeners can be added only after Awake.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN.Commands
{
    public class DelayedHandler : AbstractHandler
    {
        public bool HasDelay()
        {
            return _delay > 0.0f;
        }

        public class OnTimerCompleted : UnityEvent { }

        public class OnTimerStarted : UnityEvent { }

        protected OnTimerCompleted _onComplete = null;
        protected OnTimerStarted _onStart = null;

        [SerializeField]
        private float _delay = 0.0f;

        [SerializeField]
        private bool _isRunning = false;

        /// <summary>
        /// Weak so that a pending run does not keep the GameObject passed to Run(GameObject) alive;
        /// it is cleared after every delayed run.
        /// </summary>
        private WeakReference _target = null;

        public float RemainingTime { get; protected set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            // The start event fires only on a change from false to true, so restarting an already
            // running timer does not raise it again.
            protected set
            {
                if (_isRunning == value)
                {
                    return;
                }

                if (value == true)
                {
                    _onStart.Invoke();
                }

                _isRunning = value;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _onComplete = new OnTimerCompleted();
            _onStart = new OnTimerStarted();
        }

        public float Delay
        {
            get { return _delay; }
            protected set { _delay = value; }
        }

        /// <summary>
        /// Unlike StartTimer this also resets a running countdown, e.g. Delay 3 with 1 s left goes
        /// back to 3.
        /// </summary>
        public virtual void RestartTimer()
        {
            RemainingTime = Delay;
            IsRunning = true;
        }

        public virtual void StartTimer()
        {
            if(IsRunning)
            {
                return;
            }

            RemainingTime = Delay;
            IsRunning = true;
        }

        public virtual void StopTimer()
        {
            RemainingTime = 0;
            IsRunning = false;
        }

        protected virtual void TimerCompleted()
        {
        }

        void Update()
        {
            if(Game.IsReady() == false)
            {
                return;
            }

            if(IsRunning == false)
            {
                return;
            }

            // With Delay 2, completion comes on the first frame after the summed frame times reach
            // 2; with Delay 0 it comes on the first ready frame after the start. While Game is not
            // ready the countdown is frozen.
            if (RemainingTime > 0)
            {
                RemainingTime -= Time.deltaTime;
            }
            else
            {
                // The timer is stopped before anything runs, so a Run call from a completion
                // listener starts a new countdown instead of being ignored.
                StopTimer();
                TimerCompleted();

                InternalRunDelayed();

                _onComplete.Invoke();
            }
        }

        void InternalRunDelayed()
        {
            if (_target == null)
            {
                base.Run();
                return;
            }

            // Comparing as a GameObject uses Unity's equality, which treats a destroyed object as
            // null, so such a target is logged rather than run on.
            var LGameObject = _target.Target as GameObject;
          
            if (LGameObject != null)
            {
                base.Run(LGameObject);
            }
            else
            {
                Log.Error("Command", "Delayed handler's reference to its gameobject was null since it had already been deleted from the scene. We shouldn't keep references to objects for long periods of time e.g. when an NPC is walking between scenes");
            }

            _target = null;
        }

        public override void Run()
        {
            StartTimer();
        }

        public override void Run(GameObject gameObject)
        {
            // While a countdown is running the call is ignored, so the first target wins; the
            // target is stored after Run, before the next Update can complete the timer.
            if (IsRunning == true)
                return;

            Run();

            _target = new WeakReference(gameObject);
        }

        public void AddOnCompleteListener(UnityAction callback)
        {
            // Removing first keeps the same callback from being registered twice.
            RemoveOnCompleteListener(callback);
            _onComplete.AddListener(callback);
        }

        public void RemoveOnCompleteListener(UnityAction callback)
        {
            _onComplete.RemoveListener(callback);
        }

        public void AddOnStartListener(UnityAction callback)
        {
            RemoveOnStartListener(callback);
            _onStart.AddListener(callback);
        }

        public void RemoveOnStartListener(UnityAction callback)
        {
            _onStart.RemoveListener(callback);
        }
    }
}
