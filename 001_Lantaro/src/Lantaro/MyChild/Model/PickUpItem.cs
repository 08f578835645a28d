/*
 * Models a collectable that yields a different item. PickedUp adds one unit of the item named in
 * Creates to the named inventory, records this item as the last picked-up ingredient, and runs the
 * PickFood prompt. AmountNeeded and Location are only stored, copied and normalised here.
 */
using PRIBEVAN;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class PickUpItem : GameItem
	{
		public sealed override ItemType ItemType => ItemType.PickUpItem;

		[JsonProperty]
		public string Creates { get; private set; }

		[JsonProperty]
		public int AmountNeeded { get; private set; }

		[JsonProperty]
		public string Location { get; private set; }

		public PickUpItem()
		{
		}

		public static void FillValues(ref PickUpItem item, string creates, int amountNeeded, string location)
		{
			item.Creates = creates;
			item.AmountNeeded = amountNeeded;
			item.Location = location;
		}

		public void PickedUp(string inventory)
		{
			GameInventory gameRule = GameRules<MyChildRules>.Get<GameInventory>(inventory);
			// An unknown inventory name skips the add, but the property is still set and the
			// prompt still runs.
			if (gameRule != null)
			{
				gameRule.AddItem(this.Creates, 1);
			}
			GlobalProperties.Set("LastPickUpIngredient", this.Name);
			Singleton<GameManager>.Instance.TryRunPrompt("PickFood");
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			PickUpItem pickUpItem = copyValuesFrom as PickUpItem;
			this.Creates = pickUpItem.Creates;
			this.AmountNeeded = pickUpItem.AmountNeeded;
			this.Location = pickUpItem.Location;
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			// Empty strings replace null, so Creates and Location can be compared without null
			// checks.
			if (this.Creates == null)
			{
				this.Creates = string.Empty;
			}
			if (this.Location == null)
			{
				this.Location = string.Empty;
			}
		}
	}
}
