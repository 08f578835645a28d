/*
 * Tracks a promise tied to the activity rule with the same Name. The promise expires after a
 * number of major day periods or after a number of days; periods win when both are positive. Init
 * detaches any earlier GameDuration's callback, creates a new one, and computes its end point.
 * GameDuration listens to game-time changes and, on expiry, unsubscribes and calls back, which
 * asks ActivityService to remove the broken promise.
 */
namespace Lantaro.MyChild
{
	using System;
	using System.Linq;
	using PRIBEVAN;
	using GameTime = PRIBEVAN.GameTime;
	using PRIBEVAN.Storage;
	using Model;
	using Newtonsoft.Json;

	public class PromiseActivity : AbstractRule, IPromiseActivity
	{
		public int days { get; set; }
		public int numOfMajorPeriods { get; set; }

		[JsonIgnore]
		public GameDuration duration;

		[JsonIgnore]
		private bool _markForDelete = false;

		[JsonIgnore]
		public Activity PromisedActivity
		{
			get { return GameRules<MyChildRules>.Get<Activity>(Name, false); }
		}

		[JsonIgnore]
		public const string PromisePropertyPrefix = "Promise";

		[JsonIgnore]
		public const string PromiseSuffix = "Kept";

		public void Init()
		{
			if (duration != null)
			{
				// Clearing the old callback makes the old GameDuration remove its listener on the
				// next time change.
				duration.expiredCallback = null;
			}
			duration = new GameDuration(days, numOfMajorPeriods);
			duration.expiredCallback = ExpiredCallback;
			_markForDelete = false;

			// Must follow construction, which captures the start day that the end point is
			// computed from.
			duration.CalculatePromiseEndPeriods();
		}

		protected override void OnPostProcess()
		{
		}

		/// <summary>
		/// The guard stops a promise from being removed twice, in case time-change events
		/// arrive after expiry.
		/// </summary>
		private void ExpiredCallback()
		{
			if (_markForDelete)
			{
				return;
			}

			_markForDelete = true;
			ActivityService.Instance.RemoveBrokenPromise(PromisedActivity.Name);
		}

		/// <summary>
		/// Init is not called here, so tracking starts only once the caller runs Init.
		/// </summary>
		public static PromiseActivity Create(string name, int days, int numOfMajorPeriods)
		{
			var p = new PromiseActivity();
			p.Name = name;
			p.days = days;
			p.numOfMajorPeriods = numOfMajorPeriods;
			return p;
		}
	}

	public class GameDuration
	{
		private readonly int _days;
		private readonly int _numOfMajorPeriods;
		private readonly int _startDayPromisse;
		public Action expiredCallback;
		private GameTime.TimeOfDayPeriod _promiseEndTimeOfDayPeriod;
		private int _promiseEndDayPeriod;

		public GameDuration(int inDays, int inNumOfMajorPeriods)
		{
			_days = inDays;
			_numOfMajorPeriods = inNumOfMajorPeriods;
			_startDayPromisse = GameTimeService.Instance.Day;

			// Subscribes at construction; the listener is removed on expiry or when the callback is cleared.
			GameTimeService.Instance.OnGameTimeChanged.AddListener(OnTimeChanged);
		}

		public void CalculatePromiseEndPeriods()
		{
			if (_numOfMajorPeriods > 0)
			{
				var maxEnumValue = (int)Enum.GetValues(typeof(GameTime.TimeOfDayPeriod)).Cast<GameTime.TimeOfDayPeriod>().Max();
				// The current period's value is shifted left, not incremented. A period with value
				// 2 and one major period give 4, clamped to the largest TimeOfDayPeriod value.
				_promiseEndTimeOfDayPeriod = (GameTime.TimeOfDayPeriod)UnityEngine.Mathf.Clamp((int)GameTimeService.Instance.PeriodOfDay << _numOfMajorPeriods, 0, maxEnumValue);
			}
			else if (_days > 0)
			{
				// For example, starting on day 5 with 2 days gives expiry on day 7.
				_promiseEndDayPeriod = _startDayPromisse + _days;
			}
		}

		private void OnTimeChanged()
		{
			if (expiredCallback == null)
			{
				GameTimeService.Instance.OnGameTimeChanged.RemoveListener(OnTimeChanged);
				return;
			}

			if (_numOfMajorPeriods > 0)
			{
				// Period mode expires on any later day, or on the start day once the period
				// reaches the computed end.
				if (GameTimeService.Instance.Day > _startDayPromisse || (
						GameTimeService.Instance.Day == _startDayPromisse &&
						GameTimeService.Instance.PeriodOfDay >= _promiseEndTimeOfDayPeriod))
				{
					GameTimeService.Instance.OnGameTimeChanged.RemoveListener(OnTimeChanged);
					expiredCallback();
				}
			}
			else if (_days > 0)
			{
				// Day mode expires on the first time change at or after the end day.
				if (GameTimeService.Instance.Day >= _promiseEndDayPeriod)
				{
					GameTimeService.Instance.OnGameTimeChanged.RemoveListener(OnTimeChanged);
					expiredCallback();
				}
			}
		}
	}
}
