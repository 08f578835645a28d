/*
 * Drives eating food by dragging it. UpdateGameItem stores the FoodItem, its sounds and sprites,
 * and shows either the whole food or its remains. StartEatingActivity arms the activity and may
 * raise CanEatEvent; FailEatingActivity or StopEatingActivity disarm it, and only Stop consumes
 * the food. When no item was supplied, CanEatItem recovers it from the ItemDisplay on
 * StandardImage, refreshing the surrounding triple inventory display once if needed.
 */
using System.Linq;
using Audio;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
public class ActivityEat : ManagedBehaviour
{
	private FoodItem _foodItem;

	[SerializeField]
	private Image StandardImage;
	[SerializeField]
	private Image RemainingImage;
	[SerializeField]
	private Image DraggableImage;

	private string _pickUpSound;
	private string _putDownSound;
	/// <summary>
	/// Set by StartEatingActivity and cleared by Fail or Stop, so each start allows one ending;
	/// calls without a start are ignored.
	/// </summary>
	private bool _hasStartedActivity;
	public int eatCount;
	
	[Tooltip("Executes when able to eat current held food")]
	public UnityEvent CanEatEvent = new UnityEvent();

	public void UpdateGameItem(GameItem item)
	{
		_foodItem = item as FoodItem;
		if(_foodItem == null)
		{
			Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
			return;
		}

		_pickUpSound = _foodItem.PickupSFX;
		_putDownSound = _foodItem.PutDownSFX;

		// A consumed item shows only its remains; otherwise the standard and draggable images are
		// shown.
		DraggableImage.enabled = !_foodItem.IsConsumed;
		RemainingImage.enabled = _foodItem.IsConsumed;
		StandardImage.enabled = !_foodItem.IsConsumed;
		SimpleResourceHandler.MarkSpriteForImageToUnload(RemainingImage);
		SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);
		SimpleResourceHandler.LoadSpriteForImage(RemainingImage, _foodItem.GetRemainingResource());
		SimpleResourceHandler.LoadSpriteForImage(DraggableImage, _foodItem.DraggingResource);
	}

	public void StartEatingActivity()
	{
		_hasStartedActivity = true;
		CanEatItem();
		StandardImage.enabled = false;
		RemainingImage.enabled = true;
		DraggableImage.color = Color.white;
	}
	
	public void FailEatingActivity()
	{
		if(!_hasStartedActivity)
		{
			return;
		}
		_hasStartedActivity = false;
		StandardImage.enabled = true;
		RemainingImage.enabled = false;
		DraggableImage.color = Color.clear;
	}

	public void StopEatingActivity()
	{
		if(!_hasStartedActivity)
		{
			return;
		}
		_hasStartedActivity = false;
		StandardImage.enabled = true;
		RemainingImage.enabled = false;
		DraggableImage.color = Color.clear;
		EatItem();
	}

	public void CanEatItem()
	{
		if(_foodItem == null)
		{
			TryFindFoodItem();
		}
		if(_foodItem == null)
		{
			Log.Error("Activity", "Unable to eat as item is null");
			return;
		}
		// The event fires when the child is hungry or the food may be eaten when full; EatItem
		// itself does not check hunger.
		if(Restrictions.Child.Hungry() || _foodItem.CanEatWhenFull)
		{
			CanEatEvent.Invoke();
		}
	}

	private void TryFindFoodItem()
	{
		if(TryGetItemFromMiddleItemDisplay())
		{
			return;
		}
		if(TryRefreshInventoryDisplay())
		{
			// After the inventory display is reset and redrawn, the middle lookup is tried once
			// more.
			TryGetItemFromMiddleItemDisplay();
		}

	}
	
	private bool TryGetItemFromMiddleItemDisplay()
	{
		var itemDisplay = StandardImage.GetComponent<ItemDisplay>();
		if (itemDisplay != null && itemDisplay.GameItem != null)
		{
			// A non-food item there leaves _foodItem null, and the method reports false.
			_foodItem = itemDisplay.GameItem as FoodItem;
		}

		return (_foodItem != null);
	}
	
	private bool TryRefreshInventoryDisplay()
	{
		var item = StandardImage.GetComponentInParent<ItemTripleInventoryDisplay>();
		if (item == null)
		{
			return false;
		}
		
		item.ResetIndex();
		item.UpdateDisplay();
		
		return true;
	}

	public void EatItem()
	{
		if(_foodItem == null)
		{
			Log.Error("Activity", "Unable to eat as item is null");
			return;
		}
		
		_foodItem.Consume();
		global::CheckAchievement.Instance.EatCountAchievement();
		
		// Images change only when IsConsumed is true after Consume; otherwise they stay as
		// StopEatingActivity left them.
		if (_foodItem.IsConsumed)
		{
			DraggableImage.enabled = false;
			RemainingImage.enabled = true;
			StandardImage.enabled = false;
			RemainingImage.sprite = SimpleResourceHandler.LoadAsset<Sprite>(_foodItem.GetRemainingResource(), gameObject);
		}
	}
	
	// called from unity
	public void PlayPickUpSound()
	{
		if (!string.IsNullOrEmpty(_pickUpSound))
		{
			AudioManager.Controller.PlayAudioEvent(_pickUpSound);
		}
	}

	// called from unity
	public void PlayPutDownSound()
	{
		if (!string.IsNullOrEmpty(_putDownSound))
		{
			AudioManager.Controller.PlayAudioEvent(_putDownSound);
		}
	}

	void OnEnable()
	{
		if(_foodItem == null)
		{	
			return;
		}
		
		// Sprites are reloaded on each enable, marking the current ones for unloading first, as
		// UpdateGameItem does.
		SimpleResourceHandler.MarkSpriteForImageToUnload(RemainingImage);
		SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);
		SimpleResourceHandler.LoadSpriteForImage(RemainingImage, _foodItem.GetRemainingResource());
		SimpleResourceHandler.LoadSpriteForImage(DraggableImage, _foodItem.DraggingResource);
	}

	/// <summary>
	/// These public wrappers let other objects run the enable and disable handling without toggling
	/// the GameObject.
	/// </summary>
	public void ExternalOnEnable()
	{
		OnEnable();
	}
	
	void OnDisable()
	{
		RemainingImage.enabled = false;
		DraggableImage.color = Color.clear;
	}
	
	public void ExternalOnDisable()
	{
		OnDisable();
	}

}
}
