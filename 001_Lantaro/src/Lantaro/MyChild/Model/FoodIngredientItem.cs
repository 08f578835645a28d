/*
 * Models an ingredient that turns into other items when baked. Creates is not serialized;
 * FoodItem.OnPostProcess adds each food's name to the Creates list of the ingredient it names.
 * Baked removes this ingredient from its inventory and adds each created item: a food gets its
 * usage count, anything else gets one unit. It then records the last baked food and ingredient in
 * global properties.
 */
using PRIBEVAN;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
	public class FoodIngredientItem : GameItem
	{
		public sealed override ItemType ItemType => ItemType.FoodIngredient;

		[JsonProperty]
		public string BakingParticles { get; private set; }

		[JsonProperty]
		public string OverrideParticleColors { get; private set; }

		[JsonIgnore]
		public List<string> Creates { get; internal set; }

		[JsonProperty]
		public float Progress { get; set; }

		[JsonProperty]
		public List<string> ProgressImageResources { get; set; }

		public FoodIngredientItem()
		{
		}

		public static void FillValues(ref FoodIngredientItem item, string bakingParticles, string overrideParticleColors, float progress, List<string> progressImageResources)
		{
			item.BakingParticles = bakingParticles;
			item.OverrideParticleColors = overrideParticleColors;
			item.Progress = progress;
			item.ProgressImageResources = progressImageResources;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			FoodIngredientItem foodIngredientItem = copyValuesFrom as FoodIngredientItem;
			this.BakingParticles = foodIngredientItem.BakingParticles;
			this.OverrideParticleColors = foodIngredientItem.OverrideParticleColors;
			// Creates is copied into a new list, so the clone's list can change without touching
			// the source's list. ProgressImageResources, by contrast, is shared between the two.
			this.Creates = new List<string>(foodIngredientItem.Creates);
			this.Progress = foodIngredientItem.Progress;
			this.ProgressImageResources = foodIngredientItem.ProgressImageResources;
		}

		protected override void OnProcess()
		{
			base.OnProcess();
			if (this.OverrideParticleColors == null)
			{
				// OverrideParticleColors is normalised in OnProcess, unlike the other strings,
				// which are handled in OnInitialise.
				this.OverrideParticleColors = string.Empty;
			}
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (this.BakingParticles == null)
			{
				this.BakingParticles = string.Empty;
			}
			// Creates is marked JsonIgnore, so a deserialised item gets its empty list here.
			if (this.Creates == null)
			{
				this.Creates = new List<string>();
			}
			if (this.ProgressImageResources == null)
			{
				this.ProgressImageResources = new List<string>();
			}
		}

		public void Baked()
		{
			// The ingredient is removed before anything is added. With several Creates entries,
			// each one is added in turn.
			base.Inventory.RemoveItem(this);
			foreach (string creates in this.Creates)
			{
				GameItem gameRule = GameRules<MyChildRules>.Get<GameItem>(creates);
				if (gameRule is FoodItem)
				{
					FoodItem foodItem = gameRule as FoodItem;
					base.Inventory.AddItem(foodItem, foodItem.Usages);
					// The achievement check runs once for each food entry created.
					CheckAchievement.Instance.CookDinnerAchievement();
				}
				else
				{
					base.Inventory.AddItem(creates, 1);
				}
				// Overwritten on every pass, so after the loop it holds the last name in Creates.
				GlobalProperties.Set("LastBakedFood", creates);
			}
			GlobalProperties.Set("LastBakedIngredient", base.Name);
		}
	}
}
