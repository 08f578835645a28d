/*
 * Watches an inventory and, whenever it changes, runs the normal handler commands if the chosen
 * test passes, or the FalseCommand list if it does not. The test is one of three: the inventory
 * holds any item, holds a named item, or holds an item of a given type. Once the game has loaded,
 * the handler checks its settings, subscribes to the inventory's change notification and runs the
 * test once straight away, so the starting state is handled without waiting for a change.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class InventoryLogicHandler : AbstractHandler
    {
        [SerializeField]
        protected List<CommandBehaviour> FalseCommand;
        public IEnumerable<CommandBehaviour> FalseCommands { get { return FalseCommand; } }

        [Space]
        [MenuMethod("Refresh")]
        [Inventory]
        [SerializeField]
        private string _inventory;

        [SerializeField]
        private InventoryLogic _inventoryLogic;

        [Space]
        [MenuMethod("Refresh")]
        [GameItem(AllowNull = true)]
        [SerializeField]
        private string _item;

        [SerializeField]
        private ItemType _itemType;


        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            // Without an inventory name there is nothing to subscribe to, so the handler logs an
            // error and stays inactive unless Run is called directly.
            if (string.IsNullOrEmpty(_inventory))
            {
                Log.Error("InventoryLogicHandler " + gameObject.name + " doesn't have Inventory set. Can't initialize");
                return;
            }

            // Only the HaveSpecificItem test needs an item name; the type test uses _itemType,
            // which has no such check.
            if (_inventoryLogic == InventoryLogic.HaveSpecificItem && string.IsNullOrEmpty(_item))
            {
                Log.Error("InventoryLogicHandler " + gameObject.name + " requires specific item but has nothing set. Can't initialize");
                return;
            }

            GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);
            inventory.Register(OnInventoryChanged);
            OnInventoryChanged();
        }

        public void OnInventoryChanged()
        {
            Run();
        }

        /// <summary>
        /// Each Valid* check looks up the inventory again and returns false when it is not found,
        /// so a missing inventory counts as a failed test.
        /// </summary>
        private bool ValidInventoryAnyItem()
        {
            GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);
            if (inventory == null)
            {
                return false;
            }

            if (inventory.Items.Count > 0)
                return true;

            return false;
        }

        private bool ValidInventorySpecificItemType()
        {
            GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);
            if (inventory == null)
            {
                return false;
            }

            if (inventory.ItemsByType(_itemType).Count > 0)
                return true;

            return false;
        }

        private bool ValidInventorySpecificItem()
        {
            GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);
            if (inventory == null)
            {
                return false;
            }

            if (inventory.HaveItem(_item))
                return true;

            return false;
        }

        /// <summary>
        /// Dispatches on _inventoryLogic. A value outside the three known cases is logged as an
        /// error and treated as false, which runs the false commands.
        /// </summary>
        private bool LogicIsTrue()
        {
            if (_inventoryLogic == InventoryLogic.HaveAnyItem)
            {
                if (ValidInventoryAnyItem())
                    return true;

                return false;
            }

            else if (_inventoryLogic == InventoryLogic.HaveSpecificItem)
            {
                if (ValidInventorySpecificItem())
                    return true;

                return false;
            }

            else if (_inventoryLogic == InventoryLogic.HaveSpecificItemType)
            {
                if (ValidInventorySpecificItemType())
                    return true;

                return false;
            }

            Log.Error("LogicHandler", $"InventoryLogicHandler {name} didn't have any logic type set up");
            return false;
        }

        public override void Run()
        {
            if (LogicIsTrue())
            {
                // Run Success
                base.Run();
                return;
            }

            // Run Fail
            RunFailed();
        }
        /// <summary>
        /// The game object is ignored, because evaluation depends only on the inventory state.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            Run();
        }

        protected virtual void RunFailed()
        {
            // Failure commands are skipped entirely when CanRun returns false.
            if (!CanRun()) return;
            foreach (CommandBehaviour c in FalseCommands)
            {
                InvokeCommand(c);
            }
        }

        public enum InventoryLogic
        {
            HaveAnyItem,
            HaveSpecificItem,
            HaveSpecificItemType
        }
    }
}
