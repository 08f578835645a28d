/*
 * Drives a drag-to-dress interaction: UpdateGameItem puts the clothing sprite on the draggable
 * image, StartActivity swaps the static image for it, and FailActivity or StopActivity swap back,
 * with only StopActivity equipping the item.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ActivityChangeClothes : ManagedBehaviour
{
	private ClothingItem _clothingItem;

	[SerializeField]
	private Image StandardImage;
	[SerializeField]
	private Image RemainingImage;
	[SerializeField]
	private Image DraggableImage;
	[SerializeField]
	private ItemDisplay _itemDisplayReference;

	public void UpdateGameItem(GameItem item)
	{
		_clothingItem = item as ClothingItem;
		if(_clothingItem == null)
		{
			Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not ClothinItem");
			return;
		}
		SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);
		SimpleResourceHandler.LoadSpriteForImage(DraggableImage, _clothingItem.GetResource());
	}

	public void StartActivity()
	{
		StandardImage.enabled = false;
		// The draggable image is shown or hidden by its colour, white or fully transparent, rather
		// than by enabling it.
		DraggableImage.color = Color.white;
	}

	public void FailActivity()
	{
		StandardImage.enabled = true;
		DraggableImage.color = Color.clear;
	}

	public void StopActivity()
	{
		StandardImage.enabled = true;
		DraggableImage.color = Color.clear;
		ChangeClothes();
	}

	private void ChangeClothes()
	{
		// Without an item from UpdateGameItem, the item of the referenced ItemDisplay is used; a
		// non-clothing item there still leaves the field null and ends in the error below.
		if (_clothingItem == null && _itemDisplayReference != null)
		{
			var item = _itemDisplayReference.GameItem;
			if (item != null)
			{
				_clothingItem = item as ClothingItem;
			}
		}
		if(_clothingItem == null)
		{
			Log.Error("Inventory", "Unable to equip clothes, since variable is null");
			return;
		}
		_clothingItem.Equip();
	}
}
