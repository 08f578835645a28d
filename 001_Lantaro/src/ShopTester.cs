/*
 * Editor context-menu helpers that work on the "ShopInventory" item set read from the child rules.
 * The inventory is looked up on enable and again in each helper.
 */
using UnityEngine;
using PRIBEVAN;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Lantaro.MyChild.UI;

public class ShopTester : ManagedBehaviour
{
    private GameInventory shopInventory;

    [SerializeField]
    private List<PurchaseButton> purchaseButtons;
    [GameItemAttribute] [SerializeField]
    private List<string> requiredItems;

    private void OnEnable()
    {
        shopInventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
    }


    [ContextMenu("OutputInventory")]
    private void OutputInventory()
    {
        shopInventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
        // Stops when the rules hold no inventory under that key.
        if (shopInventory == default) { return; }
        List<GameItem> items = shopInventory.Items;
        foreach (GameItem item in items)
        {
        }
    }

    [ContextMenu("UpdateListedItems")]
    private void UpdateListedItems()
    {
        shopInventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");

        // Required items are added before the sorted list is read and removed again afterwards, so
        // the requirement lasts only for this call.
        foreach (string requiredItem in requiredItems)
        {
            shopInventory.RequireItem(requiredItem);
        }

        List<GameItem> sortedItems = shopInventory.SortedItems;

        // Drops up to one item from the front of the sorted list per purchase button: five items
        // and three buttons leave two.
        for(int i = 0; i < purchaseButtons.Count; i++)
        {
            if(sortedItems.Count == 0) { break; }
            sortedItems.RemoveAt(0);
        }

        foreach (string requiredItem in requiredItems)
        {
            shopInventory.UnrequireItem(requiredItem);
        }

    }

}
