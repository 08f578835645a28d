/*
 * Shows how many of any tracked game item the PlayerInventory holds, and hides itself when none is
 * tracked.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using Lantaro.MyChild;
using UnityEngine;

public class UpdateGameItemCounterDisplay : ManagedBehaviour
{
    public TextMeshProUGUI portionDisplayText;

    GameItem _gameItem;

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        // Null changes nothing here, so the previous item stays; RemoveItem is the way to clear
        // it.
        if (item == null)
            return;

        _gameItem = item;
        UpdateDisplay();
    }

    public void RemoveItem()
    {
        _gameItem = null;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        gameObject.SetActive(_gameItem != null);
        if (_gameItem == null || portionDisplayText == null)
            return;

        portionDisplayText.text = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false).NumItem(_gameItem).ToString();
    }
}
