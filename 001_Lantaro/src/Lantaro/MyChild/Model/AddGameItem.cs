/*
 * Commands that add an item to an inventory or remove one from it, where the inventory is looked
 * up by name in GameRules. Both share the item and inventory strings, and the Update methods can
 * change these between runs.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public abstract class AbstractGameItemCommand : AbstractCommand
	{
		protected string _gameItem;
		protected string _inventory;
		
		public AbstractGameItemCommand(GameObject runOnTarget) : base(runOnTarget)
		{
		}

		public virtual void UpdateInventory(string newInventory)
		{
			_inventory = newInventory;
		}

		public virtual void UpdateGameItem(string newGameItem)
		{
			_gameItem = newGameItem;
		}
	}
	
	public class AddGameItem : AbstractGameItemCommand
	{
		public AddGameItem(GameObject target, string gameItem, string inventory) : base(target)
		{
			_gameItem = gameItem;
			_inventory = inventory;
		}

		protected override void RunInternal()
		{
			// The inventory is looked up on each run, so a changed _inventory name takes effect on
			// the next run.
			GameRules.Get<GameInventory>(_inventory).AddItem(_gameItem);
		}
	}
	
	public class RemoveGameItem : AbstractGameItemCommand
	{
		public RemoveGameItem(GameObject target, string gameItem, string inventory) : base(target)
		{
			_gameItem = gameItem;
			_inventory = inventory;
		}

		protected override void RunInternal()
		{
			GameRules.Get<GameInventory>(_inventory).RemoveItem(_gameItem);
		}
	}
}
