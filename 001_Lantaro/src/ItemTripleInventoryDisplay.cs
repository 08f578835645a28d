/*
 * Shows three neighbouring items, previous, middle and next, around Index. Next and Previous
 * always wrap, whatever _loopDisplay says. UpdateDisplayInternal reloads the item list itself and
 * blanks the side slots. It then picks a layout by count: one item fills only the middle slot. Two
 * items put the other item in one side slot, or in both when looping. Three or more fill both
 * neighbours with wrap-around.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

public class ItemTripleInventoryDisplay: Lantaro.MyChild.Inventory.ItemInventoryDisplay
{
    [Header("Item displays")]
    public ItemDisplay MiddleItem;
    public ItemDisplay PreviousItem;
    public ItemDisplay NextItem;

    [Tooltip("Used as temporary item when tweening")]
    public ItemDisplay UtilityItem;

    protected override void NextInternal()
    {
        Index++;
        // Wraps even when _loopDisplay is false, e.g. ItemCount 4 and Index 3 steps to 0.
        if (Index >= ItemCount)
            Index = 0;
        UpdateDisplayInternal();
    }


    private void CheckButtons()
    {
    }

    protected override void PreviousInternal()
    {
        Index--;
        if (Index < 0)
        {
            Index = ItemCount - 1;
        }
        UpdateDisplayInternal();
    }

    /// <summary>
    /// Blanks all three slots, then refreshes the buttons.
    /// </summary>
    protected override void DisableItemDisplay()
    {
        PreviousItem.Disable();
        NextItem.Disable();
        MiddleItem.Disable();
        UpdateButtonDisplay();
    }

    protected override void UpdateDisplayInternal()
    {
        items.Clear();

        if (ItemType != ItemType.None)
        {
            items = Inventory.ItemsByType(ItemType);
        }
        else
        {
            items = Inventory.SortedItems;
        }

        PreviousItem.Disable();
        NextItem.Disable();

        // A count of zero falls through to UpdateDisplayMore, which returns at once, leaving the
        // middle slot untouched.
        if (items.Count == 1)
        {
            UpdateDisplaySingle();
        }
        else if (items.Count == 2)
        {
            UpdateDisplayDouble();
        }
        else
        {
            UpdateDisplayMore();
        }
    }

    protected override void UpdateButtonDisplayInternal()
    {
        if (ItemCount < 2)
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

        // Without looping the outcome is the same as with it: both buttons show whenever there are
        // two or more items, matching the always-wrapping steps.
        ButtonNextState = true;
        ButtonPreviousState = true;
    }

    protected override int NumItemsToDisplay => 3;

    private void UpdateDisplaySingle()
    {
        // With one item, Index is forced back to 0 whatever it held.
        Index = 0;
        MiddleItem.GameItem = items[Index];
    }

    private void UpdateDisplayDouble()
    {
        if (items.Count == 0) return;

        if (Index > items.Count - 1) Index = 0;

        if (Index > items.Count - 1)
        {
            Log.Warn("Item double display did not have the expected number of items, so stopping looping",this);
            return;
        }

        MiddleItem.GameItem = items[Index];

        // The other of the two items: Index 0 gives 1, Index 1 gives 0.
        int nextPreviousItemIndex = (Index == 0) ? 1 : 0;

        // Without looping, item 0 appears on the Previous side only when the middle shows item 1,
        // and item 1 on the Next side only when the middle shows item 0. Looping puts the other
        // item on both sides.
        if(_loopDisplay || nextPreviousItemIndex == 0)
            PreviousItem.GameItem = items[nextPreviousItemIndex];

        if(_loopDisplay || nextPreviousItemIndex == 1)
            NextItem.GameItem = items[nextPreviousItemIndex];
    }

    private void UpdateDisplayMore()
    {
        if (items.Count == 0) return;

        if (Index >= items.Count)
            Index = 0;

        // Example with ItemCount 5: Index 4 gives next 0 and previous 3, and Index 0 gives
        // previous 4.
        int nextIndex = ((Index + 1) >= ItemCount) ? 0 : (Index + 1);
        int previousIndex = ((Index - 1) < 0) ? ItemCount - 1 : (Index - 1);

        MiddleItem.GameItem = items[Index];
        PreviousItem.GameItem = items[previousIndex];
        NextItem.GameItem = items[nextIndex];
    }
}
