/*
 * Shows how many of the tracked food item the PlayerInventory holds, and hides itself when none is
 * tracked. A non-FoodItem is refused with an error, and the previous food item is kept.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using Lantaro.MyChild;
using UnityEngine;

public class UpdateFoodPortionDisplay : MonoBehaviour
{
    public TextMeshProUGUI portionDisplayText;

    FoodItem _foodItem = null;

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        FoodItem foodItem = item as FoodItem;
        if (foodItem == null)
        {
            Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem", null);
            return;
        }

        _foodItem = foodItem;
        UpdateDisplay();
    }

    public void RemoveItem()
    {
        _foodItem = null;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        gameObject.SetActive(_foodItem != null);
        if (_foodItem == null || portionDisplayText == null)
            return;

        // A consumed item shows "0" without asking the inventory.
        if (!_foodItem.IsConsumed)
        {
            portionDisplayText.text = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false).NumItem(_foodItem).ToString();
        }
        else
        {
            portionDisplayText.text = "0";
        }
    }
}
