/*
 * Shows how many of the tracked item the ShoppingCartInventory holds, and hides itself when no
 * item is tracked. UpdateGameItem and RemoveItem set the item and refresh the display, and
 * enabling refreshes it too.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using Lantaro.MyChild;
using UnityEngine;

public class UpdateCartItemCountDisplay : MonoBehaviour
{
    public TextMeshProUGUI portionDisplayText;

    GameItem _gameItem = null;

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        GameItem consumableItem = item as GameItem;
        if (consumableItem == null)
        {
            Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem", null);
            return;
        }

        _gameItem = consumableItem;
        UpdateDisplay();
    }

    public void RemoveItem()
    {
        _gameItem = null;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        // Active state follows the item even without a text field. The count is written only when
        // both the item and the text field exist.
        gameObject.SetActive(_gameItem != null);
        if (_gameItem == null || portionDisplayText == null)
            return;

        portionDisplayText.text = GameRules<MyChildRules>.Get<GameInventory>("ShoppingCartInventory", false).NumItem(_gameItem).ToString();
    }
}
