/*
 * Stocks pickup items for the current season through ActivityService macros. On load and on a
 * season change it runs the "Despawn Forest" macro and spawns the stocker's initial count of
 * random items. Otherwise it spawns one item whenever more than StockRefresh days have passed
 * since the last spawn pass. The stocker used is the first rule whose Season matches the Season
 * property.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using PRIBEVAN;
	using PRIBEVAN.GameTime;
	using Lantaro.MyChild.Model;
	using UnityEngine;

	public class PickUpStockerService : Service<PickUpStockerService>
	{
		#region Private Fields

		/// <summary>
		/// Day of the last spawn pass; 0 until the first one.
		/// </summary>
		private int _previousUpdateDay;

		private List<PickUpStocker> _stockers;

		private bool _initialized;

		private PickUpStocker _currentStocker;

		private string _currentSeason = string.Empty;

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
		}

		#endregion

		#region Protected Methods

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(this.GameTimeChanged);
			this._stockers = GameRules<MyChildRules>.Get<PickUpStocker>();

			this._currentSeason = this.GetCurrentSeason();
			this.GetCurrentStockerForSeason();
			// Runs while _initialized is still false, so it takes the full clean-and-spawn path.
			this.GameTimeChanged();

			this._initialized = true;
		}

		#endregion

		#region Private Methods

		private void GameTimeChanged()
		{
			// With StockRefresh 2 and a last pass on day 5, days 6 and 7 return here and day 8
			// goes on. While this check returns, season changes go unnoticed as well.
			if (this._initialized
				&& this._currentStocker != null
				&& Singleton<GameTimeService>.Instance.Day - this._previousUpdateDay <= this._currentStocker.StockRefresh)
			{
				return;
			}

			if (this.IsNotInitializedOrIsNewSeason())
			{
				this.CleanAndSpawnItems();
			}
			else
			{
				this.SpawnSingleItemForDayIfPossible();
			}

			this._previousUpdateDay = Singleton<GameTimeService>.Instance.Day;
		}

		private bool IsNotInitializedOrIsNewSeason()
		{
			return !this._initialized || this._currentSeason != this.GetCurrentSeason();
		}

		private void CleanAndSpawnItems()
		{
			this.CleanUpContainers();
			this._currentSeason = this.GetCurrentSeason();
			this.GetCurrentStockerForSeason();

			if (this.HasNoStockerOrNothingToStock())
			{
				return;
			}

			for (var i = 0; i < this._currentStocker.InitialStockCount; i++)
			{
				var newItem = this.GetRandomPickUpItem();
				// The macro text is "Spawn", the item name and its location, separated by spaces.
				Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn " + newItem.Name + " " + newItem.Location);
			}
		}

		private void SpawnSingleItemForDayIfPossible()
		{
			if (this.HasNoStockerOrNothingToStock())
			{
				return;
			}

			var newItem = this.GetRandomPickUpItem();
			Singleton<ActivityService>.Instance.FoundAndRunMacro("Spawn " + newItem.Name + " " + newItem.Location);
		}

		private bool HasNoStockerOrNothingToStock()
		{
			if (this._currentStocker == null)
			{
				return true;
			}

			if (this._currentStocker.ItemNames.Count > 0)
			{
				return false;
			}

			return true;
		}

		private void GetCurrentStockerForSeason()
		{
			foreach (var stocker in this._stockers)
			{
				if (stocker.Season != this._currentSeason)
				{
					continue;
				}

				this._currentStocker = stocker;
				return;
			}

			this._currentStocker = null;
		}

		private PickUpItem GetRandomPickUpItem()
		{
			var randomPickUpItemName = this._currentStocker.ItemNames.Random();
			// The as cast yields null when the named item is not a PickUpItem.
			var randomGameItem = GameRules<MyChildRules>.Get<GameItem>(randomPickUpItemName, false) as PickUpItem;
			return randomGameItem;
		}

		private string GetCurrentSeason()
		{
			// Summer is the default value; the resulting name string is compared with each
			// stocker's Season.
			return AbstractGameProperties<GlobalProperties>.Get<Season>("Season", Season.Summer).ToString();
		}

		public void CleanUpContainers()
		{
			Singleton<ActivityService>.Instance.FoundAndRunMacro("Despawn Forest");
		}

		#endregion
	}
}
