/*
 * Offers add and remove commands for a chosen game item and inventory, each built with this game
 * object. UpdateGameItem later switches the item by name.
 */
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class GameItemCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [GameItem]
        [SerializeField]
        private string _gameItem;

        [Inventory]
        [SerializeField]
        private string _inventory;

        public void UpdateGameItem(Model.GameItem item)
        {
            _gameItem = item.Name;

            // The commands were created with the old item name, so each game-item command in the
            // list is updated too; other commands are skipped.
            foreach (var command in CommandList.Values)
            {
                if (command is AbstractGameItemCommand cmd)
                {
                    cmd.UpdateGameItem(_gameItem);
                }
            }
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commands = base.CreateCommandList();

            commands.Add("GameItem/Add", new AddGameItem(gameObject, _gameItem, _inventory));
            commands.Add("GameItem/Remove", new RemoveGameItem(gameObject, _gameItem, _inventory));

            return commands;
        }
    }
}
