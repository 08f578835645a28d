/*
 * Keeps game time: the day, a major period of day with a numbered minor period, the place, and a
 * calendar date counted from a stored start date. These values live in GlobalProperties, where the
 * getters cache them briefly and the Update methods write them, fire global events and then notify
 * OnGameTimeChanged. UpdateDate sets the day and chapter, fires day events and loads the day
 * config, which sets the starting periods. One-shot timers call back once their span of game time
 * has passed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fabric;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Utils;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
	public class GameTimeService : Service<GameTimeService>, IGameTimeProperty
	{
		public UnityEvent OnGameTimeChanged;
		public const char Deliminator = '.';

		/// <summary>
		/// Parallel lists: index i in each describes one timer, so every add and every removal
		/// touches all three.
		/// </summary>
		List<float> _timers;
		List<float> _startTimes;
		List<Action> _callbacks;
		DayConfig _currentDayConfig;
		Dictionary<int, int> _cachedDaySkippers;
		static float _lastTimeCheckMinorPeriod;
		int _cachedMinorPeriod;
		static float _lastTimeCheckPlace;
		string _cachedPlace;
		static float _lastTimeCheckPeriodOfDay;
		TimeOfDayPeriod _cachedPeriodOfDay;
		MajorTimePeriod _cachedMajorTimePeriod;
		TimeOfDayPeriod _cachedPeriodOfDayForMajorPeriod;

		protected override void OnStart()
		{
			base.OnStart();
			_timers = new List<float>();
			_startTimes = new List<float>();
			_callbacks = new List<Action>();
		}

		public bool HasTimers()
		{
			return !_callbacks.IsNullOrEmpty();
		}

		public void ClearTimers()
		{
			_callbacks.Clear();
			_startTimes.Clear();
			_timers.Clear();
		}

		public void StartTimer(float time, Action callback)
		{
			if (time <= 0)
			{
				Log.Error("Time must be positive", this);
				return;
			}

			if (callback == null)
			{
				Log.Error("Callback cannot be null", this);
				return;
			}

			// An equal delegate already present is removed and appended again with a fresh start
			// time, so its countdown restarts and it still fires only once.
			int index = _callbacks.IndexOf(callback);
			if (index != -1)
			{
				Log.Error("Callback is already registered: " + callback.Method.Name + ".", this);
				_callbacks.RemoveAt(index);
				_startTimes.RemoveAt(index);
				_timers.RemoveAt(index);
			}

			_callbacks.Add(callback);
			_timers.Add(time);
			_startTimes.Add(Time.time);
		}

		void Update()
		{
			// Start times are not shifted while the game is not ready, so a timer that fell due in
			// the meantime fires on the first ready frame.
			if (!Game.IsReady())
			{
				return;
			}
			
			var num = _callbacks.Count;

			// Going backwards keeps lower indices valid after a removal; the bound check skips
			// indices left past the end when a callback removed several timers.
			for (var i = num - 1; i >= 0; --i)
			{
				if (i >= _callbacks.Count)
				{
					continue;
				}

				var startTime = _startTimes[i];
				var timer = _timers[i];
				var endTime = startTime + timer;

				// A timer started at 10.0 with 2.5 fires on the first frame after 12.5; a frame at
				// exactly 12.5 does not fire it.
				if (Time.time > endTime)
				{
					var callback = _callbacks[i];
					// The entry is removed before the callback runs, so the callback may remove,
					// clear or re-register timers freely.
					RemoveTimerAt(i);
					callback();
				}
			}
		}

		void RemoveTimerAt(int index)
		{
			_callbacks.RemoveAt(index);
			_startTimes.RemoveAt(index);
			_timers.RemoveAt(index);
		}

		public void RemoveTimer(Action callback)
		{
			if (callback == null)
			{
				Log.Error("Callback cannot be null", this);
				return;
			}

			var index = _callbacks.IndexOf(callback);
			if (index == -1)
			{
				return;
			}
			RemoveTimerAt(index);
		}

		public DayConfig CurrentDayConfig
		{
			get
			{
				// A null config triggers LoadDayConfig, which also resets the periods, raises the
				// change event and loads mandatory activities. If loading fails, the field stays
				// null and the next read tries again.
				if (_currentDayConfig == null)
				{
					LoadDayConfig();
				}

				return _currentDayConfig;
			}
		}

		public int Day
		{
			get { return GlobalProperties.Get<int>("Day", 0); }
		}

		public int GetNextDay()
		{
			return GetNextDay(Day);
		}

		/// <summary>
		/// Returns the day after, redirected by any skipper: with a skipper from 5 to 8, day 4
		/// gives 5, which maps to 8.
		/// </summary>
		public int GetNextDay(int day)
		{
			return GetSkipValue(day + 1);
		}

		public int GetPreviousDay()
		{
			return GetPreviousDay(Day);
		}

		public int GetPreviousDay(int day)
		{
			return GetSkipBackValue(day);
		}

		public int GetSkipValue(int value)
		{
			if (CachedDaySkippers.ContainsKey(value))
			{
				return _cachedDaySkippers[value];
			}

			return value;
		}

		/// <summary>
		/// Inverse of GetSkipValue: if a skipper lands on this day, the result is the day before
		/// that skipper's start, so with 5 to 8, day 8 gives 4. Other days give the day before.
		/// </summary>
		public int GetSkipBackValue(int value)
		{
			if (CachedDaySkippers.ContainsValue(value))
			{
				var testSkipBackValue = _cachedDaySkippers.FirstOrDefault(t => t.Value == value).Key - 1;
				return testSkipBackValue;
			}

			return value - 1;
		}

		Dictionary<int, int> CachedDaySkippers
		{
			get
			{
				if (_cachedDaySkippers == null)
				{
					// Built on first use from every valid IDaySkipper rule, keyed by start day,
					// and not cleared anywhere in this class. Two valid skippers with the same
					// start day make Dictionary.Add throw.
					_cachedDaySkippers = new Dictionary<int, int>();
					var daySkippers = MyChildRules.Get<IDaySkipper>();
					foreach (var daySkipper in daySkippers)
					{
						if (daySkipper.IsValid())
						{
							_cachedDaySkippers.Add(daySkipper.DaySkipFrom, daySkipper.DaySkipTo);
						}
					}
				}

				return _cachedDaySkippers;
			}
		}

		public bool LoadDayConfig(bool loadMandatoryActivities = true)
		{
			DayConfig dayConfig;
			Chapter chapter;
			var success = TryGetDaySetup(Day, out dayConfig, out chapter);
			if (success)
			{
				_currentDayConfig = dayConfig;
			
				// Periods are set here without loading mandatory activities, so those load only
				// once below, after the overtime flag is stored.
				UpdatePeriod(dayConfig.StartMajor, dayConfig.StartMinor, false);
				
				GlobalProperties.Set("Navigation/Outside/IsOvertimeAccessible", dayConfig.OvertimeEnabled);
				if (loadMandatoryActivities)
				{
					ActivityService.Instance.LoadMandatoryActivities();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets day setup for the given day. Day setup is the combination of day value and chapter information (the config a given day belongs to).
		/// </summary>
		/// <param name="dayIndex">The given day</param>
		/// <param name="config">The day config the given day belongs to</param>
		/// <param name="chapter">The chapter the given day belongs to</param>
		/// <returns>True if the setup is found properly. False if no day config or no chapter is found</returns>
		public bool TryGetDaySetup(int dayIndex, out DayConfig config, out Chapter chapter)
		{
			var dayConfigs = MyChildRules.Get<IDayConfig>();
			if (dayConfigs.IsNullOrEmpty())
			{
				Log.Error("Day", "No day configs were found");
				config = null;
				chapter = null;
				return false;
			}

			// The first config with a matching Day is used; the explicit cast throws if that rule
			// is a different IDayConfig implementation.
			var dayConfig = dayConfigs.Find(dc => dc.Day == dayIndex);
			if (dayConfig == null)
			{
				Log.Error("Day", "No day config with the index: " + dayIndex, this);
				config = null;
				chapter = null;
				return false;
			}

			config = (DayConfig) dayConfig;
			
			var chapters = MyChildRules.Get<Chapter>();
			// The chapter is the first one whose Includes accepts the day, and every failure
			// leaves both outputs null.
			var chapterCandidate = chapters.Find(c => c.Includes(dayConfig.Day));

			if (chapterCandidate == null)
			{
				Log.Error("Day", "No day config with the index: " + dayIndex, this);
				config = null;
				chapter = null;
				return false;
			}

			chapter = chapterCandidate;
			
			return true;
		}

		public int MinorPeriod
		{
			get
			{
				// Reads GlobalProperties at most once per 0.1 s of real time. For example, after a
				// read at 3.00 s, a call at 3.05 s returns the cache and a call at 3.10 s reads
				// again. Place and PeriodOfDay use the same throttle with their own timestamps.
				if (Time.realtimeSinceStartup - _lastTimeCheckMinorPeriod >= 0.1f)
				{
					_cachedMinorPeriod = GlobalProperties.Get("MinorPeriod", 0);
					_lastTimeCheckMinorPeriod = Time.realtimeSinceStartup;
				}
				return _cachedMinorPeriod;
			}
			private set
			{
				// The setter updates the cache at once, so this service sees its own writes
				// immediately; changes made elsewhere can show up to 0.1 s late.
				_cachedMinorPeriod = value;
				GlobalProperties.Set("MinorPeriod", value, true);
			}
		}

		public string Place
		{
			get
			{
				if (Time.realtimeSinceStartup - _lastTimeCheckPlace >= 0.1f)
				{
					_cachedPlace = GlobalProperties.Get<string>("Place", null);
					_lastTimeCheckPlace = Time.realtimeSinceStartup;
				}
				return _cachedPlace;
			}
			private set
			{
				_cachedPlace = value;
				GlobalProperties.Set("Place", value, true);
			}
		}

		public TimeOfDayPeriod PeriodOfDay
		{
			get
			{
				if (Time.realtimeSinceStartup - _lastTimeCheckPeriodOfDay >= 0.1f)
				{
					_cachedPeriodOfDay = GlobalProperties.Get("PeriodOfDay", TimeOfDayPeriod.Undefined);
					_lastTimeCheckPeriodOfDay = Time.realtimeSinceStartup;
				}
				return _cachedPeriodOfDay;
			}
			private set
			{
				_cachedPeriodOfDay = value;

				GlobalProperties.Set("PeriodOfDay", value, true);
			}
		}

		public MajorTimePeriod GetMajorTimePeriod()
		{
			// The rule is looked up again when the period of day has changed or the last lookup
			// gave null. The id is the enum name plus TimePeriod, so Morning asks for
			// MorningTimePeriod, and a rule of another type yields null.
			if (_cachedPeriodOfDayForMajorPeriod != PeriodOfDay || _cachedMajorTimePeriod == null)
			{
				_cachedPeriodOfDayForMajorPeriod = PeriodOfDay;
				var id = PeriodOfDay + "TimePeriod";
				_cachedMajorTimePeriod = MyChildRules.Get<IMajorTimePeriod>(id, false) as MajorTimePeriod;
			}
			return _cachedMajorTimePeriod;
		}

		public string ApproxGameTimeString
		{
			get { return GameTimeProperty.GetApproxGameTimeString(this); }
		}

		public string GameTimeString
		{
			get { return GameTimeProperty.GetGameTimeString(this); }
		}

		public string TimeAndPlaceString
		{
			get { return GameTimeProperty.GetTimeAndPlaceString(this); }
		}

		protected override void OnAwake()
		{
			if (OnGameTimeChanged == null)
			{
				OnGameTimeChanged = new UnityEvent();
			}
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();

			InitializeDateTime();
		}

		public override void PreGameReset()
		{
			base.PreGameReset();
			ClearTimers();
			// RemoveAllListeners drops only listeners added from code; persistent listeners set in
			// the inspector stay.
			OnGameTimeChanged.RemoveAllListeners();
		}

		DateTime _initialDateTime;
		private DateTime InitialDateTime
		{
			get
			{
				if (!_hasLoadedDateTime)
				{
					InitializeDateTime();
				}

				return _initialDateTime;
			}
			set
			{
				_initialDateTime = value;
			}
		}
		bool _hasLoadedDateTime;
		void InitializeDateTime()
		{
			if(_hasLoadedDateTime)
			{
				return;
			}

			DateTime initialDateTime;
			// If the day-first pattern fails, the invariant general parser is tried, and the
			// current date becomes the start date plus Day days. On failure, the start date
			// becomes DateTime.MinValue and the current date keeps its old value, and the flag
			// still prevents any retry.
			var initialDateTimeStr = GlobalProperties.Instance["DateTime"].Get<string>();
			// day month year
			if (DateTime.TryParseExact(initialDateTimeStr, "d/M/yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out initialDateTime))
			{
				_dateTime = initialDateTime.AddDays(GameTimeService.Instance.Day);
			}
			else if (DateTime.TryParse(initialDateTimeStr, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out initialDateTime))
			{
				_dateTime = initialDateTime.AddDays(GameTimeService.Instance.Day);
			}
			else
			{
				Log.Error("GameTimeService", "Issue with parsing DateTime to actual DateTime object", null);
			}

			_hasLoadedDateTime = true;
			InitialDateTime = initialDateTime;
		}

		void RaiseGameTimeChanged()
		{
			// Derived strings are stored before listeners run, so handlers that read
			// DayTimeAndPlace or TimeAndPlace see the new values.
			Log.InfoRelease(Log.LogVerbosity.Medium, "RaiseGameTime", "Time has updated : Day=" + Day + ", Major=" + GetMajorTimePeriod().Name + ", Minor=" + MinorPeriod);
			GlobalProperties.Set("DayTimeAndPlace", ApproxGameTimeString);
			GlobalProperties.Set("TimeAndPlace", TimeAndPlaceString);
			OnGameTimeChanged.Invoke();
		}

		public void UpdatePeriod(TimeOfDayPeriod majorPeriod, int minorPeriod = 1, bool loadMandatory = true)
		{
			if (GameTimeProperty.Equals(this, majorPeriod) && GameTimeProperty.Equals(this, minorPeriod))
			{
				Log.Warn("GameTimeService", "Setting major & minor period to current values, shouldn't happen (unless game is started directly I suppose)");
			}

			// Major goes first because a major change resets minor to 1: UpdatePeriod(Afternoon,
			// 3) from Morning sets minor to 1, then to 3. Both calls pass false, so listeners hear
			// a single change once both values are set.
			UpdateMajorPeriod(majorPeriod, false);
			UpdateMinorPeriod(minorPeriod, false);
			RaiseGameTimeChanged();
			if (loadMandatory)
			{
				ActivityService.Instance.LoadMandatoryActivities();
			}
		}

		public void UpdateMajorPeriod(TimeOfDayPeriod majorPeriod, bool raiseChange = true)
		{
			// An unchanged major period does nothing: there is no minor reset and no event.
			if (GameTimeProperty.Equals(this, majorPeriod))
			{
				return;
			}

			// Minor update.
			// Major time are defined with min bound. So we need to reset the minor period.
			UpdateMinorPeriod(1, false);
			PeriodOfDay = majorPeriod;
			FireMajorPeriodGlobalEvent(majorPeriod);

			if (raiseChange)
			{
				RaiseGameTimeChanged();
			}
		}

		public void FireMajorPeriodGlobalEvent(TimeOfDayPeriod newPeriod)
		{
			// The Sunday check uses the date last computed by UpdateNamedDay or
			// InitializeDateTime. Evening and EveningOvertime both fire the Sunday evening event,
			// and periods without a case fire nothing.
			switch (newPeriod)
			{
				case TimeOfDayPeriod.Morning:
					GameEventService.Fire(GlobalEventConstants.TIME_MORNING, this);
					break;
				case TimeOfDayPeriod.Noon:
					GameEventService.Fire(GlobalEventConstants.TIME_NOON, this);
					break;
				case TimeOfDayPeriod.Afternoon:
					GameEventService.Fire(GlobalEventConstants.TIME_AFTERNOON, this);
					break;
				case TimeOfDayPeriod.Evening:
					GameEventService.Fire(GlobalEventConstants.TIME_EVENING, this);
					if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
					{
						GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY_EVENING, this);
					}
					break;
				case TimeOfDayPeriod.EveningOvertime:
					GameEventService.Fire(GlobalEventConstants.TIME_EVENINGOVERTIME, this);
					if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
					{
						GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY_EVENING, this);
					}
					break;
			}
		}

		public void UpdateMinorPeriod(int minorPeriod, bool raiseChange = true)
		{
			if (GameTimeProperty.Equals(this, minorPeriod))
			{
				return;
			}

			MinorPeriod = minorPeriod;

			if (raiseChange)
			{
				RaiseGameTimeChanged();
			}
		}

		public void UpdateDate(int day, bool loadConfig = true, bool loadMandatories = true)
		{
			// The same day is refused only once the game manager is loaded, so the day setup can
			// be rerun during loading.
			if (day == Day && GameManager.Instance.IsLoaded)
			{
				Log.Error("Game is already on this day '" + day + "' and the game manager is already loaded");
				return;
			}

			// Day is written first because UpdateNamedDay and LoadDayConfig read it back from
			// GlobalProperties.
			GlobalProperties.Set("Day", day);

			// default first available chapter
			var chapters = MyChildRules.Get<Chapter>();
			var chapter = chapters.Find(c => c.Includes(day));
			// Without a matching chapter, the error is logged and the old Chapter value stays.
			if (chapter != null)
			{
				GlobalProperties.Set("Chapter", chapter.Name);
			}
			else
			{
				Log.Error("Day", "No chapter could be found for day: " + day, this);
			}
			
			GameEventService.Fire(GlobalEventConstants.TIME_DAYCHANGE, this);

			UpdateNamedDay();

			if (loadConfig)
			{
				LoadDayConfig(loadMandatories);
			}

			var controller = Audio.AudioManager.GetController<FabricAudioController>();
			controller.PlayMusicEvent(false);
		}

		DateTime _dateTime;
		void UpdateNamedDay()
		{
			// The date is recomputed from the start date each time; with a start on a Friday, day
			// 2 is a Sunday and fires the Sunday event.
			_dateTime = InitialDateTime.AddDays(Day);

			GlobalProperties.Set("NamedDay", _dateTime.DayOfWeek.ToString(), true);

			if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
			{
				GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY, this);
			}
			else
			{
				GameEventService.Fire(GlobalEventConstants.TIME_STANDARDDAY, this);
			}
		}
		
		public void UpdateArea(string area)
		{
			// The place is written only on a change, compared through the throttled getter.
			if (area == Place)
			{
				return;
			}

			Place = area;
		}
	}
}
