/*
 * Singleton service that runs a loading screen over a LoadingSequence. Start stores the view and
 * opens a sequence, refusing while one already exists, and each added task starts the Run
 * coroutine unless it is already running. Run shows the view, loops RunLoadingSequence until the
 * sequence is cleared, then hides the view, and restarts if a new sequence opened in the meantime.
 * Complete marks tasks done, and the progress sent to the view never drops within a pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Service utility for managing showing a loading screen.
    /// </summary>
    public class LoadingService : Service<LoadingService>
    {
        private IloadingView _view;

        LoadingSequence _loadingSequence;

        private float _timer = 0f;
        public const float TimeoutLimit = 10;

        public LoadingService()
        {
            
        }
        public bool HasLoadingView => _view != null;
        public bool HasSequence => _loadingSequence != null;

        protected override void OnAwake()
        {
            base.OnAwake();

        }

        /// <summary>
        /// Provide a list of tasks and a view which will present on screen until all
        /// the tasks are processed.
        ///
        /// Returns true if the sequence was successfully started.
        /// </summary>
        public static bool Start(IEnumerable<LoadTask> tasks, IloadingView view)
	    {
		    // The view is assigned before the start check, so even a refused Start replaces the
		    // view that a running Run will use to finish.
		    Instance._view = view;
            return Instance.StartNewSequence(tasks);
	    }

        /// Mark the specified task as completed. This progresses the loading
        /// bar by the appropriate amount.
        public static void Complete(string name) => Instance.CompleteTask(name);

        /// <summary>
        /// Add and Complete use the current sequence without a null check, so Start must have
        /// opened one first.
        /// </summary>
        public static void Add(LoadTask task) => Instance.AddTask(task);
	    public static void Add(string name, int size) => Instance.AddTask(name, size);
        
        
        private bool StartNewSequence()
        {
            if (_loadingSequence != null)
            {
                Log.Error("Loading", "Loading sequence has already started");
                return false;
            }

            _loadingSequence = new LoadingSequence();
            return true;
        }

        private bool StartNewSequence(IEnumerable<LoadTask> tasks)
        {
            if (StartNewSequence() == false)
            {
                return false;
            }

            // With an empty task list no coroutine starts; the sequence stays open, blocking
            // further Start calls, until a task is added.
            foreach (var task in tasks)
            {
                AddTask(task);
            }

            return true;
        }

        private void AddTask(LoadTask task)
        {
            _loadingSequence.AddTask(task);
            RunIfInactive();
        }

        private void AddTask(string name, int size)
        {
            _loadingSequence.AddTask(name, size);
            RunIfInactive();
        }

        private void CompleteTask(string name)
        {
            _loadingSequence.CompleteTask(name);
        }

        /// <summary>
        /// Returns the highest percentage reported by the loading sequence so far.
        /// </summary>
        private float GetProgress()
        {
            // Clamping to the highest value seen keeps the bar from moving backwards when tasks
            // are added mid-load; ResetValues clears it at the start of each pass.
            var currentPercentage = _loadingSequence.GetRemainingPercentage();
            if (currentPercentage > _currentPercentage)
            {
                _currentPercentage = currentPercentage;
            }

            return _currentPercentage;
        }

        private void OnBeginLoad()
        {
            
        }

        private void OnUpdate(float progress)
        {
            
        }

        private void OnFinishLoad()
        {
        }

        private void RunIfInactive()
        {
            // Every AddTask calls this, and the IsRunning flag keeps at most one Run coroutine
            // active.
            if (IsRunning == false)
            {
                StartCoroutine(Run());
            }
        }

        public bool IsRunning { get; private set; }

        private IEnumerator Run()
        {
            IsRunning = true;
            
            if (_view != null)
            {
                yield return StartCoroutine(_view.Begin());
            }
            
            OnBeginLoad();
            // RunLoadingSequence clears the sequence once no tasks are pending, which ends this
            // loop.
            while (HasSequence)
            {
                yield return StartCoroutine(RunLoadingSequence());
            }

            if (_view != null)
            {
                yield return StartCoroutine(_view.Finish());
            }
            
            OnFinishLoad();

            IsRunning = false;
            // A Start made while the view was finishing could not launch Run because IsRunning was
            // still true, so it is picked up here.
            if (HasSequence)
            {
                RunIfInactive();
            }
        }

        private void ResetValues()
        {
            _currentPercentage = 0;
            _timer = 0;
        }

        private bool IncrementTimer()
        {
            // Adds the last frame's duration and returns false once the total reaches
            // TimeoutLimit.
            _timer += Time.deltaTime;
            return _timer < TimeoutLimit;
        }

        private IEnumerator RunLoadingSequence()
        {
            ResetValues();
            while (_loadingSequence.IsLoading)
            {
                if (IncrementTimer() == false)
                {
                    // The timeout only logs, once per key, and loading keeps waiting for the
                    // remaining tasks.
                    Log.ErrorOnce("Loading","LoadingTime",$"Loading Timeout - this is taking a very long time, remaining tasks are: {string.Join("\n", _loadingSequence.GetRemainingTasks())}");   
                }
                var currentProgress = GetProgress();
                if (_view != null)
                {
                    _view.Progress(currentProgress);
                }

                OnUpdate(currentProgress);
                yield return new WaitForSeconds(0.1f);
                
                // Exit if all parts are complete.
                // The next world should push in more tasks and update the progress
                // bar as needed via messages or something.
                if (Mathf.Approximately(currentProgress, 1f))
                {
                    // Reports any tasks still pending when progress counts as complete. The early
                    // exit leaves the sequence set, so Run's loop calls this method again.
                    Log.ErrorIf("Loading", _loadingSequence.IsLoading, $"Loading is completing, yet it had remaining tasks\n: {string.Join("\n", _loadingSequence.GetRemainingTasks())}");
                    yield break;
                }
            }

            // Clearing the sequence ends Run's loop and lets a later Start open a new one.
            ResetValues();
            _loadingSequence = null;
        }

        float _currentPercentage;
    }
}
