/*
 * Shows a crafting item's progress as current step over total steps, for example "2/5", and makes
 * itself visible. An item that is not a CraftingItem only logs an error.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

public class TimeUnitIndicator : ManagedBehaviour
{
    public TextMeshProUGUI textContainer;

    CraftingItem _craftingIngredientItem;

    public void UpdateGameItem(GameItem item)
    {
        _craftingIngredientItem = item as CraftingItem;
        if (_craftingIngredientItem == null)
        {
            Log.Error("ActivityBake", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem", null);
            return;
        }
        textContainer.text = _craftingIngredientItem.GetCurrentStep() + "/" + _craftingIngredientItem.GetTotalSteps();
        gameObject.SetActive(true);
    }

    public void OnGameitemRemoved()
    {
        // Only hides the indicator; the stored crafting item is kept.
        gameObject.SetActive(false);
    }
}
