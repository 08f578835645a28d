/*
 * Adds items to inventories and removes them as game days pass, driven by GameItemStocker rules
 * that name items, a target inventory and start/end day pairs. On load the service hooks the
 * game-time event, reads the last processed day from global properties and runs one pass. Each
 * pass handles every window whose start or end falls after the last processed day and on or before
 * today, then saves today as the new last day. PreGameReset unhooks the event, and PostGameReset
 * clears the state so the next load starts fresh.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class GameItemStockerService : Service<GameItemStockerService>
    {
        private int _previousDay;
        private List<GameItemStocker> _gameItemStockers;
        private bool _initialized;

        public override void PreGameReset()
        {
            base.PreGameReset();
            GameTimeService.Instance.OnGameTimeChanged.RemoveListener(GameTimeChanged);
        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            _gameItemStockers = null;
            _initialized = false;
            _previousDay = 0;
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            GameTimeService.Instance.OnGameTimeChanged.AddListener(GameTimeChanged);

            _gameItemStockers = GameRules<MyChildRules>.Get<GameItemStocker>();

            // Without a saved day, _previousDay stays 0, so the first pass stocks every window
            // whose start day lies between 1 and today.
            if (GlobalProperties.Contains("PreviousStockingDate"))
                _previousDay = GlobalProperties.Get("PreviousStockingDate", 0);

            // This runs before _initialized is set, so the first pass is not skipped when today
            // equals the saved day.
            GameTimeChanged();
            _initialized = true;
        }

        private void StockItems(GameItemStocker itemStocker, int startDate)
        {
            // The quantity is looked up by the window's start day.
            var quantity = itemStocker.StartAndQuantity[startDate];
            if (!GameRules<MyChildRules>.Contains<GameInventory>(itemStocker.InventoryName) &&
                !GameRules<MyChildRules>.Contains<GameItem>(itemStocker.InventoryName))
            {
                Log.Error($"{itemStocker.InventoryName} is not a valid Inventory name. Closest match is {RuleUtil.FindClosestMatch(itemStocker.InventoryName, GameRules<MyChildRules>.Instance.GetKeys<GameInventory>())}");
                return;
            }

            var inventory = GameRules<MyChildRules>.Get<GameInventory>(itemStocker.InventoryName, false);
            foreach (var itemName in itemStocker.ItemNames)
            {
                if (!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    Log.Error($"{itemName} is not a valid GameItem name. Closest match is {RuleUtil.FindClosestMatch(itemName, GameRules<MyChildRules>.Instance.GetKeys<GameItem>())}");
                    continue;
                }
                inventory.AddItem(itemName, quantity, false);
            }
        }

        private void UnstockItems(GameItemStocker itemStocker, int endDate)
        {
            var inventory = GameRules<MyChildRules>.Get<GameInventory>(itemStocker.InventoryName, false);

            foreach (var itemName in itemStocker.ItemNames)
            {
                inventory.RemoveItem(itemName, false, true);
            }
        }

        private void GameTimeChanged()
        {
            // Once initialised, a time change within the same day does nothing.
            if (_initialized && GameTimeService.Instance.Day == _previousDay) return;

            if (_previousDay > GameTimeService.Instance.Day)
            {
                Log.Error("GameItemStocker", $"Previous day ({_previousDay}) is less than current day ({GameTimeService.Instance.Day}). That shouldn't happen. Bailing out");
                return;
            }

            foreach (var itemStocker in _gameItemStockers)
            {
                foreach (var startAndEndDate in itemStocker.StartAndEndDates)
                {
                    var startDate = startAndEndDate.Key;
                    var endDate = startAndEndDate.Value;

                    // Example with last day 3 and today 5: a 4–5 window opened and closed inside
                    // the gap and is skipped, a 4–9 window is stocked, and a 1–4 window is
                    // unstocked.
                    if (startDate > _previousDay && endDate <= GameTimeService.Instance.Day)
                        continue;

                    if (startDate > _previousDay && startDate <= GameTimeService.Instance.Day)
                    {
                        StockItems(itemStocker, startDate);
                    }
                    else if (endDate > _previousDay && endDate <= GameTimeService.Instance.Day)
                    {
                        UnstockItems(itemStocker, endDate);
                    }
                }
            }

            // Persisting the day keeps a reload from stocking the same windows twice.
            _previousDay = GameTimeService.Instance.Day;
            GlobalProperties.Set("PreviousStockingDate", _previousDay, true);
        }
    }
}
