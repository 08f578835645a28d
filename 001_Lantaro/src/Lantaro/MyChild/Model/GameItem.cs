/*
 * Holds the data shared by the item kinds, such as name, image resource, labels, price, sound,
 * category, priority and localisation key, plus the inventory an instance belongs to. The
 * subclasses shown fix ItemType with a sealed override and extend FillValues and DeepCopyValues;
 * their DeepCopyValues overrides call the base first. Clone maps ItemType to a concrete class and
 * builds a fresh instance copying the source's values, optionally placing it in another inventory.
 * OnInitialise turns null strings and labels into empty values.
 */
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using Partner;
using System;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
	[global::Model.DataModel(0, default(global::Model.DataModelMode), null, new Type[] { })]
	public class GameItem : AbstractRule, ICategory, IPriority, ILabelled, ILocaliseable
	{
		[JsonProperty]
		public string ItemNiceNameLocalisationKey { get; private set; }

		// The subclasses shown override the getter only, so the assignment in DeepCopyValues has
		// no visible effect for them.
		[JsonIgnore]
		public virtual ItemType ItemType { get; protected set; }

		// Not serialized; it is set by cloning or by callers such as FoodItem.Consume.
		[JsonIgnore]
		public GameInventory Inventory { get; protected set; }

		[JsonProperty]
		public int Price { get; set; }

		[JsonProperty]
		protected string Resource { get; private set; }

		[JsonProperty]
		public string PickupSFX { get; private set; }

		[JsonProperty]
		public string Category { get; private set; }

		[JsonProperty]
		public int Priority { get; private set; }

		// Serialized under the name Labels; the public Labels property exposes it read-only as a
		// sequence.
		[JsonProperty("Labels")]
		protected List<string> _labels;

		[JsonIgnore]
		public IEnumerable<string> Labels => this._labels;

		[JsonProperty("AddedToInventoryPrompt")]
		protected string _addedToInventoryPrompt;

		public GameItem()
		{
		}

		public virtual string GetResource()
		{
			return this.Resource;
		}

		// Runs a prompt only for the inventory named PlayerInventory, and only when a prompt name
		// was configured.
		public void PromptOnNewInPlayerInventory()
		{
			if (Inventory.Name != "PlayerInventory")
			{
				return;
			}
			if (string.IsNullOrEmpty(_addedToInventoryPrompt))
			{
				return;
			}
			Singleton<GameManager>.Instance.TryRunPrompt(_addedToInventoryPrompt);
		}

		public static void FillValues(ref GameItem item, string name, string resource, List<string> labels, int price, string newlyAddedPrompt, string pickupSFX, string category, int priority, string itemNiceNameLocalisationKey)
		{
			item.Name = name;
			item.Resource = resource;
			// Labels are copied into a new list, so later changes to the caller's list do not
			// reach the item. The argument must not be null.
			item._labels = new List<string>(labels);
			item.Price = price;
			item._addedToInventoryPrompt = newlyAddedPrompt;
			item.PickupSFX = pickupSFX;
			item.Category = category;
			item.Priority = priority;
			item.ItemNiceNameLocalisationKey = itemNiceNameLocalisationKey;
		}

		public GameItem Clone(GameInventory newInventory = null)
		{
			// Example: an item whose ItemType is Food is cloned as a FoodItem. An unlisted type
			// logs an error and returns null.
			switch (ItemType)
			{
			case ItemType.Bag:
				return this.Clone<BagItem>(newInventory);
			case ItemType.Bath:
				return this.Clone<BathItem>(newInventory);
			case ItemType.Bill:
				return this.Clone<BillItem>(newInventory);
			case ItemType.Clothing:
				return this.Clone<ClothingItem>(newInventory);
			case ItemType.Crafting:
				return this.Clone<CraftingItem>(newInventory);
			case ItemType.Decoration:
				return this.Clone<DecorationItem>(newInventory);
			case ItemType.Drawing:
				return this.Clone<DrawingItem>(newInventory);
			case ItemType.Document:
				return this.Clone<DocumentItem>(newInventory);
			case ItemType.Food:
				return this.Clone<FoodItem>(newInventory);
			case ItemType.FoodIngredient:
				return this.Clone<FoodIngredientItem>(newInventory);
			case ItemType.Photo:
				return this.Clone<PhotoItem>(newInventory);
			case ItemType.Play:
				return this.Clone<PlayItem>(newInventory);
			case ItemType.FindableDrawing:
				return this.Clone<FindableDrawingItem>(newInventory);
			case ItemType.Hairstyle:
				return this.Clone<HairStyleItem>(newInventory);
			case ItemType.Wearable:
				return this.Clone<WearableItem>(newInventory);
			case ItemType.PickUpItem:
				return this.Clone<PickUpItem>(newInventory);
			default:
				Log.Error("Item", "Unable to clone item " + Name + " due to unspecified type");
				return null;
			}
		}

		public TItem Clone<TItem>(GameInventory newInventory = null) where TItem : GameItem, new()
		{
			// A type mismatch is only logged; the copy still proceeds.
			Log.ErrorIf("Item", GetType() != typeof(TItem), "Noo crazy, types are not the same");
			TItem val = new TItem();
			val.DeepCopyValues(this);
			// Without a new inventory, the clone keeps the source's Inventory, which
			// DeepCopyValues has already copied.
			if (newInventory != null)
			{
				val.Inventory = newInventory;
			}
			return val;
		}

		public virtual void MakeAvailable()
		{
		}

		protected virtual void DeepCopyValues(GameItem copyValuesFrom)
		{
			this.ItemNiceNameLocalisationKey = copyValuesFrom.ItemNiceNameLocalisationKey;
			this.Name = copyValuesFrom.Name;
			this.Inventory = copyValuesFrom.Inventory;
			this.ItemType = copyValuesFrom.ItemType;
			this.Resource = copyValuesFrom.Resource;
			this.PickupSFX = copyValuesFrom.PickupSFX;
			this.Category = copyValuesFrom.Category;
			this.Priority = copyValuesFrom.Priority;
			this.Price = copyValuesFrom.Price;
			this._addedToInventoryPrompt = copyValuesFrom._addedToInventoryPrompt;
			// The labels list is shared with the source rather than copied.
			this._labels = copyValuesFrom._labels;
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (this.Resource == null)
			{
				this.Resource = string.Empty;
			}
			if (this.Category == null)
			{
				this.Category = string.Empty;
			}
			if (this.ItemNiceNameLocalisationKey == null)
			{
				this.ItemNiceNameLocalisationKey = string.Empty;
			}
			if (this.PickupSFX == null)
			{
				this.PickupSFX = string.Empty;
			}
			if (this._labels == null)
			{
				this._labels = new List<string>();
			}
		}

		// Returns a new empty list; nothing in this class adds texts.
		public virtual List<LocaliseableText> GetTextsForLocalising()
		{
			List<LocaliseableText> list = new List<LocaliseableText>();
			return list;
		}
	}
}
