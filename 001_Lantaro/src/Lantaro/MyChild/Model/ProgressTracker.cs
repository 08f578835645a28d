using System;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class ProgressTracker : IProgress
    {
        public Action OnComplete;

        private readonly int _startDay;
        private readonly float _startPortion;
        
        private const int NumDayTimePortions = 5;

        /// <summary>
        /// Tracks the progress of some duration taking place across multiple days
        /// </summary>
        /// <param name="duration">The duration of time to track</param>
        /// <param name="elapsed">The number of days that passed since track creation</param>
        /// <param name="startDay">The day this progress was started on</param>
        /// <param name="daystartedPeriod">The time of day this progress was started on</param>
        public ProgressTracker(float duration, float elapsed, int startDay, float daystartedPeriod)
        {
            Duration = duration;
            Elapsed = elapsed;

            if (startDay == 0)
                startDay = Singleton<GameTimeService>.Instance.Day;

            _startDay = startDay;
            _startPortion = daystartedPeriod;
            
            OnTimeChanged();

            Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(OnTimeChanged);
        }

        /// <summary>
        /// Use when you want to call method when time elapsed
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="elapsed"></param>
        /// <param name="startDay"></param>
        /// <param name="dayProgress"></param>
        /// <param name="onComplete"></param>
        public ProgressTracker(float duration, float elapsed, int startDay, float dayProgress, Action onComplete) : this(duration, elapsed, startDay, dayProgress)
        {
            if (onComplete != null)
                OnComplete += onComplete;
        }

        public float Duration { get; private set; }
        public float Elapsed { get; private set; }
        public bool HasCompleted { get; private set; }

        private void OnTimeChanged()
        {
            //Invokes on the day that the time changes
            var daysPast = Singleton<GameTimeService>.Instance.Day - _startDay;
            
            //The part of the day, and then how far that part goes along the portion!
            float portion = GetTimeOfDayPercentage(Singleton<GameTimeService>.Instance.PeriodOfDay) - _startPortion;

            Elapsed = daysPast + portion;

            if (Elapsed >= Duration)
            {
                HasCompleted = true;

                // Stop updating when completed
                Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(OnTimeChanged);
#if UNITY_EDITOR
                if(OnComplete == null)
                    PRIBEVAN.Log.Error("Progress", $"ProgressTracker has no OnComplete");
#endif
                OnComplete?.Invoke();
            }
        }

        public float GetProgress()
        {
            var progress = Mathf.Clamp(Elapsed / Duration, 0f, 1);
            return progress;
        }

        public static float GetTimeOfDayPercentage(PRIBEVAN.GameTime.TimeOfDayPeriod tod)
        {
            if (tod == PRIBEVAN.GameTime.TimeOfDayPeriod.Morning)   
                return (float)0 / (NumDayTimePortions - 1);
            
            if (tod == PRIBEVAN.GameTime.TimeOfDayPeriod.Noon)      
                return (float)1 / (NumDayTimePortions - 1);
            
            if (tod == PRIBEVAN.GameTime.TimeOfDayPeriod.Afternoon) 
                return (float)2 / (NumDayTimePortions - 1);
            
            if (tod == PRIBEVAN.GameTime.TimeOfDayPeriod.Evening || 
                tod == PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime)   
                return (float)3 / (NumDayTimePortions - 1);
            
            if (tod == PRIBEVAN.GameTime.TimeOfDayPeriod.Night)     
                return (float)4 / (NumDayTimePortions - 1);
            
            Log.ErrorOnce("Progress", "Time of day period does not exist: " + tod);
            return 0;
        }
    }
}
