/*
 * Inventory display with a single slot that steps Index by one item per Next or Previous. It hides
 * both buttons for fewer than two items and shows both when looping. Otherwise it hides the button
 * at whichever end Index sits on.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using Model;
using Lantaro.MyChild.Inventory;
using UnityEngine;
using UnityEngine.UI;

public class ItemSingleInventoryDisplay: ItemInventoryDisplay
{
    [ContextMenu("GatherItemDisplays")]
    public override void GatherItemDisplays()
    {
        // The list is replaced by just the first ItemDisplay found among the children, whatever
        // the inspector held.
        _itemDisplayList = new List<ItemDisplay>();
        _itemDisplayList.Add(GetComponentInChildren<ItemDisplay>());
    }

    protected override void UpdateButtonDisplayInternal()
    {
        if(ItemCount < 2)
        {
            ButtonNextState = false;
            ButtonPreviousState = false;
            return;
        }

        if (_loopDisplay)
        {
            ButtonNextState = true;
            ButtonPreviousState = true;
            return;
        }

        // Example with 3 items and no looping: Index 0 shows only Next, Index 2 shows only
        // Previous, Index 1 shows both.
        if (Index == 0)
        {
            ButtonNextState = true;
            ButtonPreviousState = false;
        }
        else if(Index == (items.Count - 1))
        {
            ButtonNextState = false;
            ButtonPreviousState = true;
        }
        else
        {
            ButtonNextState = true;
            ButtonPreviousState = true;
        }
    }

    protected override int NumItemsToDisplay => 1;

    [ContextMenu("Next")]
    protected override void NextInternal()
    {
        // After stepping forward there is always an earlier item, so Previous is shown.
        // UpdateDisplay then recomputes both buttons anyway.
        ButtonPreviousState = true;

        // Without looping, an Index past the end is not clamped here; the base
        // UpdateDisplayInternal resets any out-of-range Index to 0.
        Index++;
        if (_loopDisplay && Index >= items.Count)
        {
            Index = 0;
        }

        UpdateDisplay();
    }

    [ContextMenu("Previous")]
    protected override void PreviousInternal()
    {
        ButtonNextState = true;

        Index--;
        if (_loopDisplay && (Index < 0))
        {
            Index = items.Count - 1;
        }

        UpdateDisplay();
    }
}
