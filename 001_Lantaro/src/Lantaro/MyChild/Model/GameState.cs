/*
 * Save data holding crafting progress, sortable item data, nested inventory counts and unlocked
 * page rules. Default returns a new instance on each read, so callers never share its collections.
 */
using System.Collections.Generic;
using Partner;

namespace Lantaro.MyChild.Model
{
	public class GameState : ISaveData
	{
		public Dictionary<string,int> CraftingItemProgress = new Dictionary<string, int>();
		public Dictionary<string, SortableGameItemData> SortableItemsAcquiredTime = new Dictionary<string, SortableGameItemData>();
		public Dictionary<string, Dictionary<string,int>> InventoryItems = new Dictionary<string, Dictionary<string,int>>();
		public List<string> UnlockedPageRules = new List<string>( );

		public static GameState Default { get { return new GameState(); } }
    }
}
