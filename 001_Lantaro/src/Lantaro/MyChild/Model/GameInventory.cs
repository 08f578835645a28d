/*
 * Rule-backed inventory model. It holds clones of GameItem rules in _items and quantities by name
 * in _itemCount, plus a list of required item names and a removal queue. Adding looks the name up
 * in the rules: a new name gets a cloned item, a count, an optional macro run, an acquisition
 * stamp and a prompt, while a known name only adds to its count. Adding, removing and marking
 * items raise the update event whose listeners come from Register. After loading, OnPostProcess
 * rebuilds _items from the stored counts while keeping the required list. Read views return
 * copies, and sorted views put higher Priority first with required items moved to the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    [DataModel(1, DataModelMode.Default, "", new[] { typeof(GameItem) })]
    public class GameInventory: AbstractRule, IGameInventory
    {
        private UnityEvent _onInventoryUpdatedEvent = new UnityEvent();

        #region DataModel fields

        [JsonIgnore]
        private List<GameItem> _items { get; set; }
        // Running counter that AddNewItem increments to number each newly acquired sortable item.
        private int _newItemAcquiredNumber { get; set; }
        [JsonIgnore]
        private List<string> _markedForRemoval { get; set; } 
        [JsonProperty]
        protected Dictionary<ItemType, List<string>> _onItemOfTypeAcquiredMacro { get; set; }

        #endregion

        #region Public methods

        [JsonIgnore]
        public List<GameItem> Items
        {
            get
            {
                // A copy, so callers can sort or edit it without altering the inventory.
                List<GameItem> items = new List<GameItem>(_items);

                return items;
            }
            set
            {
                throw new Exception("Cannot change/override the Item collection directly, use the API methods.");
            }
        }

        [JsonIgnore]
        public List<GameItem> SortedItems
        {
            get
            {
                List<GameItem> sortedItems = Items;

                // Comparer arguments are reversed, giving descending Priority: 1, 5, 3 becomes 5,
                // 3, 1.
                sortedItems.Sort(delegate (GameItem item, GameItem gameItem)
                {
                    return gameItem.Priority.CompareTo(item.Priority);
                });

                // Each required item found is moved to the front in turn, so the last required
                // name ends up first: required [A, B] yields B, A, then the rest.
                foreach (string requiredItem in _requiredItems)
                {
                    GameItem item = sortedItems.Find(t => t.Name == requiredItem);
                    if (item == null) continue;
                    sortedItems.Remove(item);
                    sortedItems.Insert(0, item);
                }

                return sortedItems;
            }
            set
            {
                throw new Exception("Cannot change/override the Item collection directly, use the API methods.");
            }
        }

        public List<GameItem> ItemsByType(ItemType type)
        {
            List<GameItem> items = new List<GameItem>();

            // Required items of this type, in required-list order, are returned alone if there are
            // any. Only when none exist is the full filtered, sorted set built.
            foreach (string item in _requiredItems)
            {
                GameItem gameItem = _items.Find(t => t.Name == item);

                if (gameItem != null && gameItem.ItemType == type)
                {
                    items.Add(gameItem);
                }
            }

            if (items.Count > 0) return items;

            foreach (var item in _items)
            {
                if (item.ItemType == type)
                {
                    // Equipped clothing is left out. Clothing-typed items that are not
                    // ClothingItem are logged and skipped.
                    if (type == ItemType.Clothing)
                    {
                        ClothingItem carryPackItem = item as ClothingItem;

                        if (carryPackItem == null)
                        {
                            Log.Error("GameItem", "Unable to convert item with Clothing type to ClothingItem, Name: " + item.Name);
                            continue;
                        }

                        if (carryPackItem.IsEquipped() == false)
                        {
                            items.Add(item);
                        }
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
            }

            items.Sort(delegate (GameItem item, GameItem gameItem)
            {
                return gameItem.Priority.CompareTo(item.Priority);
            });

            return items;
        }

        #endregion Public methods

        /// <summary>
        /// This dictionary holds the names of the items and the amount possessed.
        /// </summary>
        [JsonProperty("ItemCount")]
        public Dictionary<string, int> _itemCount { get; protected set; }

        public Dictionary<string, int> GetInventoryItemCount()
        {
            // A copy, so callers cannot change the stored counts.
            return new Dictionary<string, int>(_itemCount);
        }
        private void PopulateInventory(Dictionary<string, int> itemCount)
        {
            // The caller's dictionary is edited in place: zero or negative counts are dropped
            // first.
            var itemToRemove = itemCount.Where(kvp => kvp.Value <= 0).ToList();

            foreach (KeyValuePair<string, int> valuePair in itemToRemove)
            {
                itemCount.Remove(valuePair.Key);
            }

            // With nothing left, _itemCount keeps whatever it held before this call.
            if (itemCount.Count == 0) return;

            string[] keys = itemCount.Keys.ToArray();

            List<GameItem> gameItems = GameRules<MyChildRules>.GetMany<GameItem>(keys);
            List<string> items = keys.ToList();

            foreach (GameItem item in gameItems)
            {
                items.Remove(item.Name);
                _items.Add(item.Clone(this)); // Create clone of gameItem since gameItems are considered static as opposed to the items in the inventory
            }

            // Names with no matching rule lose their count, so counts and items stay paired.
            foreach (string item in items)
            {
                itemCount.Remove(item);
            }

            // The caller's dictionary itself becomes the count table, so later edits through
            // either reference affect both.
            _itemCount = itemCount;
        }

        public void OverrideInventory(Dictionary<string, int> itemCount)
        {
            // Counts, items and the required list are emptied with no event, and PopulateInventory
            // raises none either; RefreshInventory can be used to notify listeners.
            RemoveAllItems(notifyChange: false);
            PopulateInventory(itemCount);
        }

        public void Register(UnityAction action)
        {
            _onInventoryUpdatedEvent.AddListener(action);
        }

        public void Unregister(UnityAction action)
        {
            _onInventoryUpdatedEvent.RemoveListener(action);
        }

        private void OnInventoryChanged()
        {
            _onInventoryUpdatedEvent.Invoke();
        }

        public void RefreshInventory()
        {
            OnInventoryChanged();
        }

        [JsonProperty]
        public List<string> _requiredItems { get; protected set; }

        public void RequireItem(string itemId)
        {
            _requiredItems.AddOrUpdate(itemId);
        }

        public void UnrequireItem(GameItem item)
        {
            UnrequireItem(item.Name);
        }

        public void UnrequireItem(string itemId)
        {
            _requiredItems.Remove(itemId);
        }

        public bool IsRequired(GameItem item)
        {
            return IsRequired(item.Name);
        }

        public bool IsRequired(string itemId)
        {
            return _requiredItems.Contains(itemId);
        }

        public void MarkForRemoval(string item)
        {
            // Only queues the name and notifies listeners. Counts change when RemoveMarkedItems
            // runs.
            _markedForRemoval.AddOrUpdate(item);
            OnInventoryChanged();
        }

        public void RemoveMarkedItems()
        {
            foreach (string item in _markedForRemoval)
            {
                RemoveItem(item);
            }

            _markedForRemoval.Clear();
        }

        /// <summary>
        /// Decrements the item quantity or removes the item completely from the inventory
        /// </summary>
        public bool RemoveItem(GameItem item, bool refreshOnNotLast = false)
        {
            return RemoveItem(item.Name, refreshOnNotLast);
        }

        public bool RemoveAllItems(bool notifyChange = true)
        {
            // The required list is cleared too, not just the items.
            _itemCount.Clear();
            _items.Clear();
            _requiredItems.Clear();

            if (notifyChange) OnInventoryChanged();

            return true;
        }

        public virtual bool RemoveItem(string itemId, bool refreshOnNotLast = false, bool removeAll = false)
        {
            GameItem gameItem = _items.FindNamed(itemId);

            if (gameItem == null) return false;

            // Removing even one unit of a stack clears the required flag.
            if (IsRequired(gameItem))
            {
                UnrequireItem(gameItem);
            }

            // Every item in _items needs an entry in _itemCount, or this indexer throws.
            int itemCount = _itemCount[gameItem.Name];

            // Example: a count of 3 becomes 2, keeping the item. A count of 1, or removeAll, drops
            // the name and the item.
            if (itemCount == 1 || removeAll) {
                _itemCount.Remove(gameItem.Name);
                _items.Remove(gameItem);
            } else {
                _itemCount[gameItem.Name] = itemCount - 1;

                // Swaps the existing clone for a fresh clone of the rule, appended at the end of
                // _items.
                if (refreshOnNotLast) {
                    _items.Remove(gameItem);
                    _items.Add(GameRules<MyChildRules>.Get<GameItem>(itemId).Clone(this));
                }
            }

            OnInventoryChanged();

            return true;
        }

        public bool HaveItem(string itemName)
        {
            // Presence is judged by the count table, not the item list.
            return _itemCount.ContainsKey(itemName);
        }

        public bool HaveItem(GameItem item)
        {
            return HaveItem(item.Name);
        }

        public bool HaveUnbrokenClothes()
        {
            // Uses ItemsByType, so when any required clothing item exists only the required ones
            // are checked.
            var clothingItems = ItemsByType(ItemType.Clothing);

            if (clothingItems.Count == 0) return false;

            for (int i = 0; i < clothingItems.Count; i++)
            {
                var clothingItem = clothingItems[i] as ClothingItem;

                if (clothingItem == null)
                {
                    Log.Error("Unable to cast gameitem " + clothingItems[i].Name + " with type Clothing to ClothingItem");
                    continue;
                }

                if (clothingItem.IsBroken) continue;

                if (clothingItem.IsEquipped()) continue;

                // Found one that is neither broken nor equipped.
                return true;
            }

            return false;
        }

        public GameItem GetItem(string itemName)
        {
            if (HaveItem(itemName) == false) return null;

            foreach (var gameItem in _items)
            {
                if (gameItem.Name == itemName) return gameItem;
            }

            Log.Error(
                "HaveItem returned true for " + itemName + " but was unable to find it when looping through list");

            return null;
        }

        public int NumItem(string item)
        {
            if (_itemCount.ContainsKey(item))
            {
                return _itemCount[item];
            }

            return 0;
        }

        public int NumItem(GameItem item)
        {
            return NumItem(item.Name);
        }

        public bool AddItem(GameItem item, int quantity = 1)
        {
            return AddItem(item.Name, quantity, false);
        }

        public bool AddItem(GameItem item, bool silentAdd, int quantity = 1)
        {
            return AddItem(item.Name, quantity, silentAdd);
        }

        protected void AddExistingItem(GameItem item, int quantity)
        {
            // The name must already be in the table; AddItem checks HaveItem before calling this.
            _itemCount[item.Name] += quantity;
        }

        protected void AddNewItem(GameItem item, int quantity, bool silentAdd = false)
        {
            // The inventory keeps its own clone, so rule items are never changed through it.
            GameItem gameItem = item.Clone(this);

            _items.Add(gameItem);

            _itemCount.Add(gameItem.Name, quantity);

            Log.InfoRelease(Log.LogVerbosity.Liberal, "Inventory", "'" + Name + "': Adding new item '" + item.Name + "'");

            // Run macros if we found macros for the item found
            if (!silentAdd && _onItemOfTypeAcquiredMacro.ContainsKey(gameItem.ItemType))
            {
                ActivityService.Instance.FoundAndRunMacros(_onItemOfTypeAcquiredMacro[gameItem.ItemType]);
            }

            // Update item time stamp and visit number
            ISortableItem sortableItem = gameItem as ISortableItem;
            // Stamps the game day and a running order number: the first, second and third new
            // sortable items get 1, 2 and 3.
            if (sortableItem != null) {
                sortableItem.DayAcquired = GameTimeService.Instance.Day;
                sortableItem.AcquiredNumberInDay = ++_newItemAcquiredNumber;
            }

            // Prompt Player on new item in inventory
            if (!silentAdd)
                gameItem.PromptOnNewInPlayerInventory();
        }

        public virtual bool AddItem(string itemId, int quantity = 1, bool silentAdd = false)
        {
            // Unknown ids are logged and rejected with false, and no event fires.
            if (GameRules<MyChildRules>.Contains<GameItem>(itemId) == false)
            {
                Log.Error("Inventory", "'" + Name + "' '" + GetType().Name +
                                       "' can't add the item: " + itemId +
                                       " since it not defined in the GameItem rules");
                return false;
            }

            GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(itemId);

            // A known name only gains quantity: no new clone, macros, stamp or prompt.
            if (HaveItem(gameItem.Name))
            {
                AddExistingItem(gameItem, quantity);
            }
            else
            {
                AddNewItem(gameItem, quantity, silentAdd);
            }

            OnInventoryChanged();

            return true;
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            // Makes sure every collection exists, whether the instance came from deserialization
            // or from Create.
            if (_items == null) _items = new List<GameItem>();
            if (_itemCount == null) _itemCount = new Dictionary<string, int>();
            if (_requiredItems == null) _requiredItems = new List<string>();
            if (_markedForRemoval == null) _markedForRemoval = new List<string>();
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            // The required list is saved because OverrideInventory clears it. The counts are
            // copied because RemoveAllItems clears the original table before PopulateInventory
            // reads it.
            List<string> requiredItems = new List<string>(_requiredItems);
            OverrideInventory(new Dictionary<string, int>(_itemCount));
            _requiredItems.AddRange(requiredItems);
        }

        // The passed list and dictionaries are kept by reference, not copied.
        public static GameInventory Create(string name, List<string> requiredItems,
            Dictionary<ItemType, List<string>> onAcquiredMacro, Dictionary<string, int> itemCount)
        {
            GameInventory instance = new GameInventory()
            {
                Name = name, _onItemOfTypeAcquiredMacro = onAcquiredMacro, _requiredItems = requiredItems, _itemCount = itemCount
            };
            return instance;
        }
    }
}
