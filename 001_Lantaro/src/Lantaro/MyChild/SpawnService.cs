/*
 * Keeps reservations of game items to spawn later, keyed by navigation, by group navigation, or by
 * spawnable placement. On load and after every scene change it tries the navigation reservations
 * for the current place and all group reservations. Items that spawn are removed and keys left
 * empty are dropped, so a key that is present means something is still pending. Placement
 * reservations are instead handed out once through GetReservedItemForSpawnablePlacement, and the
 * despawn methods drop reservations without spawning anything.
 */
namespace Lantaro.MyChild
{
	using System.Collections.Generic;
	using System.Linq;
	using PRIBEVAN;
	using PRIBEVAN.Events;
	using PRIBEVAN.GameTime;
	using Lantaro.MyChild.Model;

	public class SpawnService : Service<SpawnService>
	{
		#region Private Fields

		private bool _initialized;

		// Key is navigation, like "KitchenWindow", value is a list of upgradeRequirementNames/GameItem names
		private Dictionary<string, List<string>> _reservedNavigationItems = new Dictionary<string, List<string>>();

		/// <summary>
		/// Same shape as the navigation map, but every group is tried on each scene change,
		/// whatever the current place.
		/// </summary>
		private Dictionary<string, List<string>> _reservedGroupNavigationItems = new Dictionary<string, List<string>>();

		// Key is PlacementName, value is upgradeRequirementName/gameItem name
		private Dictionary<string, string> _reservedSpawnablePlacementItem = new Dictionary<string, string>();

		// Hardcoded at the moment (needs to expand if we make upgrades into "locations" instead of upgrades)
		private List<string> _knownSpawnLocations = new List<string>
		{
			"DisplayLivingRoom",
			"BathroomBehindMirror",
			"BedBelowBed",
			"BedOnTeddy",
			"BedUnderBook",
			"ClosetLeftShelf",
			"PickUpSpawner_01",
			"PickUpSpawner_02",
			"PickUpSpawner_03",
			"KitchenInWindow",
			"CounterRightSide",
			"TableBelowFood"
		};

		#endregion

		#region Public Methods

		/// <summary>
		/// Exact, case-sensitive match against the fixed list.
		/// </summary>
		public bool KnowsSpawnLocation(string spawnPlacementName)
		{
			return this._knownSpawnLocations.Contains(spawnPlacementName);
		}

		public override void PreGameReset()
		{
			base.PreGameReset();
			GameEventService.RemoveListener("Utility/PostChangeScene", this.OnPostSceneChange);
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
			this._initialized = true;

			GameEventService.AddListener("Utility/PostChangeScene", this.OnPostSceneChange);

			// Tries once straight away, so items reserved for the starting place don't wait for
			// the next scene change.
			this.OnPostSceneChange();
		}

		#endregion

		#region Private Methods

		private void OnPostSceneChange()
		{
			var place = this.GetPlace();
			this.TryAndSpawnItemsForNavigation(place);

			this.TryAndSpawnItemsForGroupNavigation();
		}

		private void TryAndSpawnItemsForNavigation(string navigationName)
		{
			if (!this._reservedNavigationItems.ContainsKey(navigationName))
			{
				return;
			}

			// Walks backwards so RemoveAt never shifts an entry not yet visited; items that fail
			// to spawn stay reserved for a later scene change.
			for (var i = this._reservedNavigationItems[navigationName].Count - 1; i >= 0; i--)
			{
				var gameItemName = this._reservedNavigationItems[navigationName][i];
				var gameItem = GameRules<MyChildRules>.Get<GameItem>(gameItemName, false);

				var spawned = SpawnGameItemUtility.SpawnItemAtNavigation(navigationName, gameItem);
				if (spawned)
				{
					this._reservedNavigationItems[navigationName].RemoveAt(i);
				}
			}

			if (this._reservedNavigationItems[navigationName].Count == 0)
			{
				this._reservedNavigationItems.Remove(navigationName);
			}
		}

		private void TryAndSpawnItemsForGroupNavigation()
		{
			// ToList takes a snapshot, because keys are removed from the dictionary inside the
			// loop.
			var kvps = this._reservedGroupNavigationItems.ToList();
			foreach (var kvp in kvps)
			{
				for (var i = 0; i < kvp.Value.Count; i++)
				{
					var gameItemName = kvp.Value[i];
					var gameItem = GameRules<MyChildRules>.Get<GameItem>(gameItemName, false);

					var spawned = SpawnGameItemUtility.SpawnItemAtNavigation(kvp.Key, gameItem);
					if (spawned)
					{
						this._reservedGroupNavigationItems[kvp.Key].RemoveAt(i);
						// Steps back after a removal so the next item is not skipped.
						i--;
					}
				}

				if (this._reservedGroupNavigationItems[kvp.Key].Count == 0)
				{
					this._reservedGroupNavigationItems.Remove(kvp.Key);
				}
			}
		}

		/// <summary>
		/// Consumes the reservation, so a second call for the same placement returns null.
		/// </summary>
		public string GetReservedItemForSpawnablePlacement(string spawnablePlacementName) 
		{
			if (!this._reservedSpawnablePlacementItem.ContainsKey(spawnablePlacementName)) {
				return null;
			}

			var gameItemName = this._reservedSpawnablePlacementItem[spawnablePlacementName];
			this._reservedSpawnablePlacementItem.Remove(spawnablePlacementName);

			return gameItemName;
		}

		public void StoreSpawnablePlacementItem(string spawnablePlacementName, string gameItemName)
		{
			// The map holds one item per placement.
			this._reservedSpawnablePlacementItem.AddOrUpdate(spawnablePlacementName,  gameItemName);
		}

		public void StoreNavigationItem(string navigationName, string gameItemName)
		{
			// Duplicates are kept, so storing the same name twice leads to two spawn attempts.
			if (this._reservedNavigationItems.ContainsKey(navigationName))
			{
				this._reservedNavigationItems[navigationName].Add(gameItemName);
			}
			else
			{
				this._reservedNavigationItems.Add(navigationName, new List<string> { gameItemName });
			}
		}

		public void StoreGroupNavigationItem(string groupNavigationName, string gameItemName)
		{
			if (this._reservedGroupNavigationItems.ContainsKey(groupNavigationName))
			{
				this._reservedGroupNavigationItems[groupNavigationName].Add(gameItemName);
			}
			else
			{
				this._reservedGroupNavigationItems.Add(groupNavigationName, new List<string> { gameItemName });
			}
		}

		private string GetPlace()
		{
			return Singleton<GameTimeService>.Instance.Place;
		}

		public void ClearReservedSpawnPlacement(string spawnablePlacementName)
		{
			this._reservedSpawnablePlacementItem.Remove(spawnablePlacementName);
		}

		/// <summary>
		/// Placement entries are removed for every placement holding this name; group reservations
		/// are left as they are.
		/// </summary>
		public void DespawnItemByGameItemName(string gameItemName)
		{
			// Remove spawned spawn locations
			var spawnablePlacementKvps = this._reservedSpawnablePlacementItem.Where(kvp => kvp.Value == gameItemName).ToList();
			foreach (var spawnablePlacementKvp in spawnablePlacementKvps)
			{
				this._reservedSpawnablePlacementItem.Remove(spawnablePlacementKvp.Key);
			}

			// Remove spawned navigation locations
			var navigationKvps = this._reservedNavigationItems.Where(kvp => kvp.Value.Contains(gameItemName)).ToList();
			foreach (var navigationKvp in navigationKvps)
			{
				if (this._reservedNavigationItems[navigationKvp.Key].Count == 1)
				{
					// We are going to remove the entire destination, so that we don't have an empty list in the kvp
					this._reservedNavigationItems.Remove(navigationKvp.Key);
				}
				else
				{
					// List.Remove drops only the first match, so ["Cup", "Cup", "Toy"] becomes
					// ["Cup", "Toy"].
					this._reservedNavigationItems[navigationKvp.Key].Remove(gameItemName);
				}
			}
		}

		public void DespawnItemByNavigation(string destination)
		{
			// Drops every item reserved for this navigation, and does nothing if there are none.
			this._reservedNavigationItems.Remove(destination);
		}
		#endregion
	}
}
