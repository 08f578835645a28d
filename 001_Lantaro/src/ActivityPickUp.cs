/*
 * Shows a pickup item's sprite and, when collected, hands the item to the configured inventory,
 * runs the pickup and ingredient-count achievement checks against the player inventory, and
 * destroys the parent object holding this component.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPickUp : ManagedBehaviour
{
	private PickUpItem _pickUpItem;
	[Inventory(AllowNull = false)]
	[SerializeField]
	private string _inventoryName;
	private string _pickUpSound = string.Empty;
	
	public void PlayCraftSound()
	{
		if (!string.IsNullOrEmpty(_pickUpSound))
		{
			Audio.AudioManager.Controller.PlayAudioEvent(_pickUpSound);
		}
	}

	public void UpdatePickUp(GameItem gameItem)
	{
		_pickUpItem = gameItem as PickUpItem;
		if (_pickUpItem == null)
		{
			Log.Error("ActivityPickUp", "PickUp item " + gameItem + " is not set up");
			return;
		}

		var image = GetComponentInChildren<Image>();
		if (image != null)
		{
			image.sprite = Resources.Load<Sprite>(_pickUpItem.GetResource());
		}

	}

	public void FinalizePickup()
	{
		// Requires a PickUpItem stored by UpdatePickUp.
		_pickUpItem.PickedUp(_inventoryName);
        CheckAchievement.Instance.PickUpAchievement();
        GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        CheckAchievement.Instance.IngredientCountEndCheckAchievement(playerInventory);
		RemovePickUp();
	}

	public void RemovePickUp()
	{
		// Destroying the parent takes this component and its sibling objects with it.
		Destroy(transform.parent.gameObject);
	}

}
