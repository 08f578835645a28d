/*
 * Places game items into spawnable placements found in the loaded scene, or records the request
 * with SpawnService when the target is not loaded. TrySpawnItem decides whether a name refers to a
 * navigation entry in the game rules or to a single placement. Both paths end in SpawnItem, which
 * picks a prefab by item type. Candidate placements are gathered from every SpawnItemContainer,
 * narrowed by navigation names and item type, and one is chosen at random. The despawn methods
 * clear placements in the scene and then the matching records in SpawnService, and
 * Validate_SpawnItem checks the spawn arguments.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    using Rules = PRIBEVAN.GameRules<MyChildRules>;

    public class SpawnGameItemUtility
    {
        # region Private Methods

        /// <summary>
        /// A name SpawnService does not know falls back to any placement of the item's type. A
        /// known name whose placement is not in the loaded scene is stored, so the item can be
        /// spawned there later.
        /// </summary>
        static void SpawnItemAtSpawnablePlacement(string spawnablePlacementName, GameItem gameItem)
        {
            if (!SpawnService.Instance.KnowsSpawnLocation(spawnablePlacementName))
            {
                SpawnItemAtRandomValidPlacement(gameItem);
                return;
            }
            
            var spawnablePlacement = Game.Find<SpawnablePlacement>(spawnablePlacementName);
            if (spawnablePlacement == null)
            {
                SpawnService.Instance.StoreSpawnablePlacementItem(spawnablePlacementName, gameItem.Name);
            }
            else
            {
                SpawnItem(spawnablePlacement, gameItem);
            }
        }

        static void SpawnItemAtRandomValidPlacement(GameItem gameItem)
        {
            var validOptions = GetValidSpawnablePlacementOptions(null, gameItem.ItemType);
            SpawnItemFromListOfPossibleSpawnablePlacements(validOptions, gameItem);
        }

        /// <summary>
        /// Returns false and logs a warning on an empty list; SpawnItemAtNavigation uses that
        /// result to decide whether to store the request.
        /// </summary>
        static bool SpawnItemFromListOfPossibleSpawnablePlacements(List<SpawnablePlacement> spawnablePlacements, GameItem gameItem)
        {
            if (spawnablePlacements.Count == 0)
            {
                Log.Warn("Spawn", $"Found no valid locations for GameItem {gameItem.Name} of type {gameItem.ItemType}");
                return false;
            }
            
            var location = spawnablePlacements.Random();
            SpawnItem(location, gameItem);
            return true;
        }
        
        /// <summary>
        /// Returns true only when the item was placed now. An unloaded single Navigation is stored
        /// as a navigation item. A loaded Navigation, or any group, that yields no matching
        /// placement is stored as a group navigation item. Passing storeIfNotFound false skips
        /// both.
        /// </summary>
        public static bool SpawnItemAtNavigation(string navigationName, GameItem gameItem, bool storeIfNotFound = true)
        {
            var navigationObject = Rules.Get<INavigation>(navigationName, false);
            if (navigationObject is Navigation && !((Navigation)navigationObject).IsLoaded())
            {
                if (storeIfNotFound)
                {
                    SpawnService.Instance.StoreNavigationItem(navigationName, gameItem.Name);
                }
                
                return false;
            }
            
            var wantedLocations = GetNavigationNamesFromINavigation(navigationName);
            // The player's location is dropped only when there are two or more names, so at least
            // one name always remains as a filter.
            if(wantedLocations.Count > 1)
            {
                FilterOutLocationIfPlayerIsPresent(ref wantedLocations);
            }

            var validOptions = GetValidSpawnablePlacementOptions(wantedLocations, gameItem.ItemType);
            var result = SpawnItemFromListOfPossibleSpawnablePlacements(validOptions, gameItem);
            if (!result && storeIfNotFound)
            {
                SpawnService.Instance.StoreGroupNavigationItem(navigationName, gameItem.Name);
            }

            return result;
        }

        #endregion "Private Methods"

        #region Public Bridge functions as writing this as normal semi-colon calls won't work

        /// <summary>
        /// Names found among the rules' INavigation entries take the navigation path; every other
        /// name is treated as a placement name.
        /// </summary>
        public static void TrySpawnItem(string gameItemName, string navigationOrSpawnablePlacementName)
        {
            var gameItem = Rules.Get<GameItem>(gameItemName, false);
            if (Rules.Contains<INavigation>(navigationOrSpawnablePlacementName))
            {
                SpawnItemAtNavigation(navigationOrSpawnablePlacementName, gameItem);
            }
            else
            {
                SpawnItemAtSpawnablePlacement(navigationOrSpawnablePlacementName, gameItem);
            }
        }
        
        #endregion "Public Bridge functions as writing this as normal semi-colon calls won't work"
        
        #region Public Methods
        
        static void SpawnItem(SpawnablePlacement spawnablePlacement, GameItem gameItem)
        {
            // The global property is set before the prefab is spawned, so it already holds this
            // placement's navigation while SpawnItemAndFixReferences runs.
            GlobalProperties.Set<string>("LastSpawnableNavigation", spawnablePlacement.navigation);
            var normalPrefabPath = GetPrefabPathFromItemType(gameItem.ItemType);
            spawnablePlacement.SpawnItemAndFixReferences(normalPrefabPath, gameItem);
        }

        /// <summary>
        /// Despawns every loaded placement holding the item, not just the first, then has
        /// SpawnService drop any stored record of it.
        /// </summary>
        public static void DespawnItemByGameItemName(string gameItemName)
        {
            var spawnablePlacements = GetAllSpawnablePlacements();
            foreach (var spawnablePlacement in spawnablePlacements)
            {
                if (spawnablePlacement.HasSpawnedGameItem(gameItemName))
                {
                    spawnablePlacement.Despawn();
                }
            }
            
            SpawnService.Instance.DespawnItemByGameItemName(gameItemName);
        }

        public static void DespawnItemBySpawnablePlacementName(string spawnablePlacementName)
        {
            var spawnablePlacements = GetAllSpawnablePlacements();
            foreach (var spawnablePlacement in spawnablePlacements)
            {
                // Compares the name with each placement's navigation field, then clears any
                // reservation SpawnService holds under that name.
                if (spawnablePlacement.navigation == spawnablePlacementName)
                {
                    spawnablePlacement.Despawn();
                }
            }
            
            SpawnService.Instance.ClearReservedSpawnPlacement(spawnablePlacementName);
        }

        public static void DespawnItemByNavigation(string destination)
        {
            // Uses no item-type filter, so every placement under the destination's navigation
            // names is despawned.
            var spawnablePlacements = GetValidSpawnablePlacementOptions(GetNavigationNamesFromINavigation(destination));
            foreach (var spawnablePlacement in spawnablePlacements)
            {
                spawnablePlacement.Despawn();
            }

            SpawnService.Instance.DespawnItemByNavigation(destination);
        }
        
        /// <summary>
        /// FindableDrawing and PickUpItem have their own containers; every other type, Unspecified
        /// included, uses the display container.
        /// </summary>
        public static string GetPrefabPathFromItemType(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.FindableDrawing:
                    return "Prefabs/SpawnableItems/FindableDrawingContainer";
                case ItemType.PickUpItem:
                    return "Prefabs/SpawnableItems/PickUpContainer";
                default:
                    return "Prefabs/SpawnableItems/DisplayItemContainer";
            }
        }
        
        public static List<SpawnablePlacement> GetAllSpawnablePlacements()
        {
            return GetValidSpawnablePlacementOptions();
        }
        
        /// <summary>
        /// When filteredLocations passes the IsNullOrEmpty check, no container is skipped;
        /// otherwise a container is kept only if its Navigation is in the list.
        /// ItemType.Unspecified takes every child of a kept container, while any other type takes
        /// only children of that type.
        /// </summary>
        public static List<SpawnablePlacement> GetValidSpawnablePlacementOptions(List<string> filteredLocations = null, ItemType itemType = ItemType.Unspecified)
        {
            var spawnLocations = Game.FindAll<SpawnItemContainer>();
            var validPositions = new List<SpawnablePlacement>();

            foreach (var spawnLocation in spawnLocations)
            {
                if (!filteredLocations.IsNullOrEmpty() && !filteredLocations.Contains(spawnLocation.Navigation))
                {
                    continue;
                }

                if (itemType != ItemType.Unspecified)
                {
                    validPositions.AddRange(spawnLocation.GetChildrenWithItemType(itemType));
                }
                else
                {
                    validPositions.AddRange(spawnLocation.GetAllChildren());
                }
            }

            return validPositions;
        }

        /// <summary>
        /// A Navigation yields its own name and a GroupedNavigation yields its member names. Any
        /// other kind is logged as an error and gives an empty list.
        /// </summary>
        public static List<string> GetNavigationNamesFromINavigation(string destination)
        {
            var names = new List<string>();

            var navigation = Rules.Get<INavigation>(destination, false);
            if (navigation is Navigation)
            {
                names.Add(navigation.Name);
            }
            else if (navigation is GroupedNavigation)
            {
                names.AddRange((navigation as GroupedNavigation).NavigationNames);
            }
            else
            {
                Log.Error("INavigation " + navigation.Name + " is neither Navigation or GroupedNavigation");
            }

            return names;
        }

        #endregion "Public Methods"

        #region Private Methods
        
        static void FilterOutLocationIfPlayerIsPresent(ref List<string> wantedLocations)
        {
            // IsInsideNavigation is checked against each name in order, and only the first name it
            // reports is removed.
            var playerLocationIndex = wantedLocations.FindIndex(t => Restrictions.Navigation.IsInsideNavigation(t, null));
            if (playerLocationIndex == -1)
            {
                return;
            }

            wantedLocations.RemoveAt(playerLocationIndex);
        }

        #endregion "Private Methods"
        
        #region Validations
        
        /// <summary>
        /// args[0] must name a GameItem in the rules. A missing second argument, or one that is not
        /// an INavigation in the rules, passes; TrySpawnItem treats the latter as a placement name.
        /// An INavigation must be a Navigation or a GroupedNavigation. errorMessage stays empty on
        /// success.
        /// </summary>
        public static bool Validate_SpawnItem(string[] args, out string errorMessage)
        {       
            errorMessage = String.Empty;
            if (!Rules.Contains<GameItem>(args[0]))
            {
                errorMessage = "Unable to parse param " + args[0] + " to GameItem";
                return false;
            }
            
            if (args.Length <= 1)
            {
                return true;
            }
            
            var destination = args[1];
            var isInRules = Rules.Contains<INavigation>(destination);
            if (!isInRules)
            {
                return true;
            }

            var navigation = Rules.Get<INavigation>(args[1], false);
            if (navigation is Navigation || navigation is GroupedNavigation)
            {
                return true;
            }

            errorMessage = "INavigation " + navigation.Name + " is neither Navigation or GroupedNavigation";
            return false;
        }

        #endregion
    }
}
