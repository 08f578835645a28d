/*
 * Sums the values of all crisis conditions into HopeLost whenever game time changes, entering each
 * hope threshold the sum reaches and exiting the rest. A second list holds the conditions still
 * possible today: each new period prunes those whose checks fail, and each new day enters the
 * survivors and refills the list. OnGameLoaded subscribes and loads the rules, PreGameReset
 * unsubscribes, and PostGameReset clears everything.
 */
namespace Lantaro.MyChild
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using PRIBEVAN;
	using PRIBEVAN.GameTime;
	using Lantaro.MyChild.Model;
	using UnityEngine;

	public class HopeService : Service<HopeService>
	{
		#region Private Fields

		private bool _initialized;

		private int _previousDay = -1;
		private TimeOfDayPeriod _previousMajor;

		#endregion

		#region Public Properties

		public int HopeLost { get; private set; }

		public List<HopeTreshold> HopeTresholds { get; private set; }

		public List<CrisisCondition> CrisisConditions { get; private set; }

		public List<CrisisCondition> PotentialCrisisConditions { get; private set; }

		public bool IsInitialized
		{
			get { return this._initialized; }
		}

		#endregion

		#region Public Methods

		public override void PreGameReset()
		{
			base.PreGameReset();
			Singleton<GameTimeService>.Instance.OnGameTimeChanged.RemoveListener(this.GameTimeChanged);
		}

		public override void PostGameReset()
		{
			base.PostGameReset();
			this._initialized = false;

			this.HopeTresholds = null;
			this.CrisisConditions = null;
			this.PotentialCrisisConditions = null;

			this._previousDay = -1;
			this._previousMajor = TimeOfDayPeriod.Undefined;
		}

		#endregion

		#region Protected Methods

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(this.GameTimeChanged);

			this.HopeTresholds = GameRules<MyChildRules>.Get<HopeTreshold>();
			this.CrisisConditions = GameRules<MyChildRules>.Get<CrisisCondition>();
			this.PotentialCrisisConditions = new List<CrisisCondition>(this.CrisisConditions);

			this._initialized = true;
		}

		#endregion

		#region Private Methods

		private void GameTimeChanged()
		{
			// The first change since load or reset only prunes and records the day; hope is not
			// calculated on this call.
			if (this._previousDay == -1)
			{
				this.CheckAndUpdatePotentialCrisisConditions();
				this._previousDay = Singleton<GameTimeService>.Instance.Day;

				return;
			}

			if (this._previousDay > Singleton<GameTimeService>.Instance.Day)
			{
				Log.Error("HopeService", "Previous day (" + _previousDay + ") is less than current day (" + Singleton<GameTimeService>.Instance.Day + "). That shouldn't happen. Bailing out");

				return;
			}

			// While losing is disabled, the stored day and period are not updated.
			if (AbstractGameProperties<GlobalProperties>.Get<bool>("LoseGameDisabled"))
			{
				return;
			}

			if (_previousDay != Singleton<GameTimeService>.Instance.Day)
			{
				this.StartCoroutine(this.HandleNewDay());
			}
			else if (this._previousMajor != Singleton<GameTimeService>.Instance.PeriodOfDay)
			{
				this.HandleNewMajorPeriod();
			}

			// Runs before the new-day coroutine does its work 0.1 s later.
			this.CalculateHope();
			this._previousDay = Singleton<GameTimeService>.Instance.Day;
			this._previousMajor = Singleton<GameTimeService>.Instance.PeriodOfDay;
		}

		private IEnumerator HandleNewDay()
		{
			yield return this.WaitForSeconds(0.1f); // To make sure that all day changes have been handled

			this.CheckAndUpdatePotentialCrisisConditions();
			foreach (var condition in this.PotentialCrisisConditions)
			{
				condition.Enter();
			}

			// Refilled so that every condition gets a fresh chance on the new day.
			this.PotentialCrisisConditions = new List<CrisisCondition>(this.CrisisConditions);

			this.HandleNewMajorPeriod();
		}

		private void CheckAndUpdatePotentialCrisisConditions()
		{
			// i is stepped back after RemoveAt, so with [A, B, C] and B failing, C is still
			// checked.
			for (var i = 0; i < this.PotentialCrisisConditions.Count; i++)
			{
				var condition = this.PotentialCrisisConditions[i];

				// Condition can stil happen
				if (condition.ConditionsPass())
				{
					continue;
				}

				condition.Exit();
				this.PotentialCrisisConditions.RemoveAt(i);
				i--;
			}
		}

		private void HandleNewMajorPeriod()
		{
			this.CheckAndUpdatePotentialCrisisConditions();
		}

		[ContextMenu("CalculateHope")]
		private void CalculateHope()
		{
			// Uses every crisis condition, not only the potential ones. With 7 lost and thresholds
			// of 5 and 10, the 5 threshold is entered and the 10 exited, and this repeats on every
			// call.
			this.HopeLost = this.CrisisConditions.Sum(t => t.GetValue());
			foreach (var hopeLevel in this.HopeTresholds)
			{
				if (this.HopeLost >= hopeLevel.HopeLostThresholdValue)
				{
					hopeLevel.Enter();
				}
				else
				{
					hopeLevel.Exit();
				}
			}
		}

		public string GetHopeLostDetailedInfo()
		{
			// Only positive values are listed: A=2, B=0, C=3 gives "A(2) - C(3)" once TrimEnd
			// strips the trailing separator. With none, the result is an empty string.
			var hopeLostDetailedInfo = this.CrisisConditions.Where(c => c.GetValue() > 0).Aggregate(string.Empty, (s, c) => s + c.Name + "(" + c.GetValue() + ") - ").TrimEnd(' ', '-');
			return hopeLostDetailedInfo;
		}

		#endregion
	}
}
