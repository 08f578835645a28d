/*
 * Shows the item count of a named inventory in a text label and can hide its canvas group when the
 * count is zero. On game load it checks the name, moves its update subscription to that inventory,
 * and renders once. OnDestroy unsubscribes.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class DisplayInventoryCount : ManagedBehaviour
	{
		public CanvasGroup canvas;
		public TextMeshProUGUI textCount;

		[Inventory]
		public string InventoryName;
		private GameInventory _inventory;
		[SerializeField]
		private bool _disableGUIWhenEmpty;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			if (!GameRules<MyChildRules>.Contains<GameInventory>(InventoryName))
			{
				Log.Error("Inventory name " + InventoryName + " is invalid, can't update display count", this);
				return;
			}

			// Unregisters from the previous inventory first, so a repeated game load does not
			// leave duplicate callbacks.
			_inventory?.Unregister(OnInventoryUpdated);
			_inventory = GameRules<MyChildRules>.Get<GameInventory>(InventoryName);

			_inventory.Register(OnInventoryUpdated);
			if (canvas == null && textCount != null)
			{
				// Falls back to the nearest CanvasGroup among the label's parents.
				canvas = textCount.GetComponentInParent<CanvasGroup>();
			}

			OnInventoryUpdated();
		}

		private void OnDestroy()
		{
			_inventory?.Unregister(OnInventoryUpdated);
		}

		private void OnInventoryUpdated()
		{
			var count = _inventory.Items.Count;
			textCount.text = count.ToString();
			// Alpha is only changed when the flag is set. Otherwise visibility is left as it was.
			if (_disableGUIWhenEmpty && canvas != null)
			{
				if (count == 0)
				{
					canvas.alpha = 0;
				}
				else
				{
					canvas.alpha = 1;
				}
			}
		}
	}
}
