/*
 * Models food the child can eat: nourishment, comfort, a usage count, the ingredient it is baked
 * from, and images for the full, remaining, empty and dragged states. Consume adds to the stomach
 * and comfort properties, records whether the food is fancy, tracks repeated meals, and then
 * removes one unit from the inventory. The last unit is instead kept as an empty plate and marked
 * for removal. OnPostProcess links each food into its ingredient's Creates list, which is what
 * FoodIngredientItem.Baked uses to know what to produce.
 */
using PRIBEVAN;
using Newtonsoft.Json;
using Partner;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class FoodItem : GameItem
	{
		public sealed override ItemType ItemType => ItemType.Food;

		[JsonProperty]
		public float Nourishment { get; private set; }

		[JsonProperty]
		public int Usages { get; private set; }

		[JsonProperty]
		public string FoodIngredient { get; private set; }

		[JsonProperty]
		public string PutDownSFX { get; private set; }

		[JsonProperty]
		public float Comfort { get; internal set; }

		[JsonProperty]
		public bool CanEatWhenFull { get; private set; }

		[JsonProperty]
		public string RemainingResource { get; private set; }

		[JsonProperty]
		public string EmptyPlateResource { get; private set; }

		[JsonProperty]
		public string DraggingResource { get; private set; }

		[JsonIgnore]
		public bool IsConsumed { get; private set; }

		/// <summary>
		/// Once consumed, both image getters return the empty plate resource instead.
		/// </summary>
		public override string GetResource()
		{
			if (this.IsConsumed)
			{
				return this.EmptyPlateResource;
			}
			return this.Resource;
		}

		public string GetRemainingResource()
		{
			if (this.IsConsumed)
			{
				return this.EmptyPlateResource;
			}
			return this.RemainingResource;
		}

		/// <summary>
		/// Sets only the food members; base members come from GameItem.FillValues.
		/// </summary>
		public static void FillValues(ref FoodItem item, float nourishment, int usages, string foodIngredient, float comfort, bool canEatWhenFull, string remainingResource, string emptyResource, string draggingResource, string putDownSFX)
		{
			item.Nourishment = nourishment;
			item.Usages = usages;
			item.FoodIngredient = foodIngredient;
			item.Comfort = comfort;
			item.CanEatWhenFull = canEatWhenFull;
			item.RemainingResource = remainingResource;
			item.EmptyPlateResource = emptyResource;
			item.DraggingResource = draggingResource;
			item.PutDownSFX = putDownSFX;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			FoodItem foodItem = copyValuesFrom as FoodItem;
			this.Nourishment = foodItem.Nourishment;
			this.Usages = foodItem.Usages;
			this.FoodIngredient = foodItem.FoodIngredient;
			this.Comfort = foodItem.Comfort;
			this.CanEatWhenFull = foodItem.CanEatWhenFull;
			this.RemainingResource = foodItem.RemainingResource;
			this.EmptyPlateResource = foodItem.EmptyPlateResource;
			this.DraggingResource = foodItem.DraggingResource;
			this.PutDownSFX = foodItem.PutDownSFX;
		}

		public void Consume()
		{
			GlobalProperties.Add("StomachFull", this.Nourishment);
			// Comfort at or below 0.01 is treated as none and leaves the Comfort property
			// unchanged.
			if (this.Comfort > 0.01f)
			{
				GlobalProperties.Add("Comfort", this.Comfort);
			}
			GlobalProperties.Set("LastFoodFancy", Partner.LabelExtensions.HasLabel(this, "Fancy", System.StringComparison.InvariantCultureIgnoreCase));
			// Read before LastEatenFood is overwritten at the end, so it holds the previous meal.
			string lastFoodName = GlobalProperties.Get("LastEatenFood", (string)null);
			Debug.LogError("sss" + DataSave_GARLEDEX.GetData_String("OnlyDrinkPorridge"));
			// Example: eating the same named food twice in a row adds 1 to RepeatFoodCount. A
			// different food, a first meal, or a previous name no longer in the rules resets it to
			// 0.
			if (!string.IsNullOrEmpty(lastFoodName) && GameRules<MyChildRules>.Contains<GameItem>(lastFoodName) && lastFoodName == this.Name)
			{
				GlobalProperties.Add("RepeatFoodCount", 1);
			}
			else
			{
				GlobalProperties.Set("RepeatFoodCount", 0);
			}
			// An item without an inventory falls back to the rules entry named PlayerInventory.
			if (base.Inventory == null)
			{
				base.Inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
			}
			if (base.Inventory != null)
			{
				// With more than one unit held, one is removed outright.
				if (Inventory.NumItem(this) > 1)
				{
					Debug.LogError("食物 :" + this.Name);
					CheckAchievement.Instance.OnlyDrinkPorridgeAchievement(this.Name);
					Inventory.RemoveItem(this);
				}
				else
				{
					// The last unit stays as an empty plate: IsConsumed switches the resource
					// getters to EmptyPlateResource, and the item is only marked for removal by
					// name.
					IsConsumed = true;
					Inventory.MarkForRemoval(Name);
				}
			}
			GlobalProperties.Set("LastEatenFood", this.Name);
			Singleton<GameManager>.Instance.TryRunPrompt("AteFood");
		}

		protected override void OnPostProcess()
		{
			base.OnPostProcess();
			if (!string.IsNullOrEmpty(this.FoodIngredient))
			{
				FoodIngredientItem asRule = GameRules<MyChildRules>.GetAs<GameItem, FoodIngredientItem>(this.FoodIngredient);
				// This registration is the only place shown that fills an ingredient's Creates
				// list.
				asRule.Creates.AddOrUpdate(this.Name);
			}
			// Baked adds Usages units to the inventory, so a value below 1 is reported as an
			// error.
			Log.ErrorIf("GameItem", this.Usages < 1, "Item " + base.Name + " has less that 1 usages");
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			// Empty strings replace null for every optional string, so callers can compare or test
			// them without null checks.
			if (this.FoodIngredient == null)
			{
				this.FoodIngredient = string.Empty;
			}
			if (this.RemainingResource == null)
			{
				this.RemainingResource = string.Empty;
			}
			if (this.EmptyPlateResource == null)
			{
				this.EmptyPlateResource = string.Empty;
			}
			if (this.DraggingResource == null)
			{
				this.DraggingResource = string.Empty;
			}
			if (this.PutDownSFX == null)
			{
				this.PutDownSFX = string.Empty;
			}
		}
	}
}
