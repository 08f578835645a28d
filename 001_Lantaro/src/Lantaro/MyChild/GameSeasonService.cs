/*
 * Tracks which game season the current game day falls in and runs that season's macros through the
 * ActivityService whenever the season changes. After the game loads, or at start if the services
 * already finished their pulse, it listens to game time changes and evaluates the season once
 * immediately; the pre- and post-reset hooks stop listening and drop the cached seasons, so the
 * next load starts fresh and runs the current season's macros again.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class DayRange
    {
        public int StartDay;
        public int EndDay;

        public void UpdateDayRange(int startDay, int endDay)
        {
            StartDay = startDay;
            EndDay = endDay;
        }
    }

    public class GameSeasonService : Service<GameSeasonService>
    {
        private DayRange _currentDayRange = new DayRange();
        private int _previousDay;
        private List<GameSeason> _gameSeasons;
        private bool _initialized;
        
        private GameSeason _currentSeason;

        protected override void OnStart()
        {
            base.OnStart();
            if (ServiceManager.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();
            }
        }

        private void OnGameLoadedInternal()
        {
            GameTimeService.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);
            _gameSeasons = GameRules<MyChildRules>.Get<GameSeason>();
            GameTimeChanged();
            _initialized = true;
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            OnGameLoadedInternal();
        }

        public override void PreGameReset()
        {
            base.PreGameReset();
            GameTimeService.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);
        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            _initialized = false;
            _gameSeasons = null;
            _currentSeason = null;
        }

        public GameSeason GetCurrentSeason()
        {
            if (_gameSeasons.IsNullOrEmpty())
                return null;
            int currentDay = GameTimeService.Instance.Day;
            int currentIndex = 0;
            // Picks the last season in list order whose StartDay is not after today, falling back
            // to the first: with starts 1, 30 and 90, day 45 selects the second and day 0 the
            // first.
            for (int i = 0; i < _gameSeasons.Count; i++)
            {
                if (_gameSeasons[i].StartDay <= currentDay)
                {
                    currentIndex = i;
                }
            }

            return _gameSeasons[currentIndex];
        }
        
        private void GameTimeChanged()
        {
            if (_initialized && GameTimeService.Instance.Day == _previousDay)
                return;
            var newSeason = GetCurrentSeason();
            // Comparing with the cached season keeps macros from running again on days within the
            // same season.
            if (newSeason == null || _currentSeason == newSeason)
                return;
            _currentSeason = newSeason;
            ActivityService.Instance.FoundAndRunMacros(_currentSeason.Macros);
        }
    }
}
