/*
 * Base for inventory UI that shows items from a named GameInventory, optionally filtered by
 * ItemType, in a list of ItemDisplay slots starting at Index. When the game loads it subscribes to
 * the inventory's change event, resets Index and redraws. UpdateDisplay refreshes the item list,
 * then either blanks every slot or delegates to UpdateDisplayInternal, and always ends with the
 * subclass button rule. Next and Previous run an optional tween whose post-tween event, hooked in
 * OnStart, calls the subclass step; without a tween they call the step directly. Disabling the
 * component removes marked items from the inventory, except while the application is quitting.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Lantaro.MyChild.Inventory
{
    public abstract class ItemInventoryDisplay : ManagedBehaviour, IInventoryDisplay
    {
        [SerializeField,
         Inventory,
         MenuMethod("Refresh")] 
        protected string InventoryName;

        private Lantaro.MyChild.Model.GameInventory _inventory;

        /// <summary>
        /// Cached inventory, looked up again in the rules whenever InventoryName no longer matches
        /// the cached one.
        /// </summary>
        protected Lantaro.MyChild.Model.GameInventory Inventory
        {
            get
            {
                if ((_inventory == null) || (_inventory.Name != InventoryName))
                {
                    _inventory = GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>(InventoryName);
                }
                return _inventory;
            }
        }

        [SerializeField]
        protected ItemType ItemType;

        [SerializeField, Tooltip("When active, will loop the display when going past bounds")]
        protected bool _loopDisplay = false;

        /// <summary>
        /// Position in items of the first item shown in the first slot.
        /// </summary>
        protected int Index = 0;

        [SerializeField]
        protected List<ItemDisplay> _itemDisplayList;
        public IEnumerable<ItemDisplay> ItemDisplayList => _itemDisplayList;

        public TweenEventHandler PreviousTween;
        public TweenEventHandler NextTween;

        [SerializeField]
        protected Button _previousButton;

        [SerializeField]
        protected Button _nextButton;

        abstract protected void UpdateButtonDisplayInternal();

        protected abstract int NumItemsToDisplay { get; }

        protected override void OnStart()
        {
            base.OnStart();

            // With a tween assigned, the step happens only after the tween's post events fire, not
            // when Next or Previous is called.
            if (PreviousTween != null) PreviousTween.PostTweenEvents.AddListener(PreviousInternal);
            if (NextTween != null) NextTween.PostTweenEvents.AddListener(NextInternal);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            Inventory.Register(OnInventoryChanged);

            ResetIndex();
            UpdateDisplay();
        }

        protected virtual void OnInventoryChanged()
        {
            UpdateDisplay();
        }

        /// <summary>
        /// Holds whatever list the inventory returned on the last refresh. ItemsByType and
        /// SortedItems both build a new list, so clearing it before reassignment only empties the
        /// old copy.
        /// </summary>
        protected List<GameItem> items = new List<GameItem>();

        [ContextMenu("GatherItemDisplays")]
        public virtual void GatherItemDisplays()
        {
            _itemDisplayList = GetComponentsInChildren<ItemDisplay>().ToList();
        }

        protected int DisplayCount => _itemDisplayList.Count;

        /// <summary>
        /// Recomputed from the inventory on every read rather than taken from items. It equals
        /// items.Count only while the inventory has not changed since the last RefreshItems.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (ItemType == ItemType.None)
                    return Inventory.SortedItems.Count;
                return Inventory.ItemsByType(ItemType).Count;
            }
        }

        [ContextMenu("UpdateDisplay")]
        public void UpdateDisplay()
        {
            RefreshItems();

            if (items.Count == 0)
            {
                DisableItemDisplay();
                UpdateButtonDisplay();
                return;
            }

            UpdateDisplayInternal();
            UpdateButtonDisplay();
        }

        protected virtual void DisableItemDisplay()
        {
            foreach (var itemDisplay in _itemDisplayList)
            {
                itemDisplay.Disable();
            }
        }

        protected virtual void UpdateDisplayInternal()
        {
            // A negative index, or one past the last item, goes back to the start.
            if ((Index >= ItemCount) || (Index < 0))
            {
                ResetIndex();
            }

            int end;

            // Last index to show. Example: Index 3 and 4 slots with 10 items gives end 6, showing
            // items 3 to 6. With 5 items, end is 4, so only two slots get items.
            if ((Index + DisplayCount) <= (items.Count - 1))
            {
                end = (Index + DisplayCount) - 1;
            }
            else
            {
                end = items.Count - 1;
            }

            // Every slot is blanked first, so slots beyond end stay hidden.
            DisableItemDisplay();

            int displayIndex = 0;
            for (int i = Index; i <= end; i++)
            {
                // Guard against a gap between Index and the list; the slot is given a null item.
                if ((i >= items.Count) || (i < 0))
                {
                    Log.Error("GameItem","Was unable to update ItemDisplay at displayslot " + displayIndex +
                                         ", trying to access index slot " + i + " with " + items.Count + " items available for inventory " + InventoryName,
                        this);
                    _itemDisplayList[displayIndex++].GameItem = null;
                }
                else
                {
                    _itemDisplayList[displayIndex++].GameItem = items[i];
                }
            }
        }

        private void RefreshItems()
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
        }

        public void UpdateButtonDisplay()
        {
            UpdateButtonDisplayInternal();
        }

        /// <summary>
        /// Toggles the button's whole GameObject, not the Button component. An unassigned button is
        /// ignored.
        /// </summary>
        protected bool ButtonNextState
        {
            set
            {
                if (_nextButton != null)
                {
                    _nextButton.gameObject.SetActive(value);
                }
            }
        }

        protected bool ButtonPreviousState
        {
            set
            {
                if (_previousButton != null)
                {
                    _previousButton.gameObject.SetActive(value);
                }
            }
        }

        public virtual void OnEnable()
        {
            // Before services are loaded the inventory cannot be resolved. OnGameLoaded does the
            // first reset and draw instead.
            if (!ServiceManager.Instance.IsLoaded) return;

            ResetIndex();
            UpdateDisplay();
        }

        public void ExternalOnEnable()
        {
            OnEnable();
        }

        private bool _applicationIsQuitting = false;

        private void OnApplicationQuit()
        {
            _applicationIsQuitting = true;
        }

        public virtual void OnDisable()
        {
            // Skips touching the inventory when the object is disabled as part of application
            // shutdown.
            if (_applicationIsQuitting)
                return;

            if (!ServiceManager.Instance.IsLoaded) return;

            // Items queued with MarkForRemoval leave the inventory only when the display is
            // disabled.
            Inventory.RemoveMarkedItems();
        }

        public void ExternalOnDisable()
        {
            OnDisable();
        }

        [ContextMenu("Next")]
        public void Next()
        {
            if (NextTween != null) NextTween.Run();
            else NextInternal();
        }

        [ContextMenu("Previous")]
        public void Previous()
        {
            if (PreviousTween != null) PreviousTween.Run();
            else PreviousInternal();
        }

        abstract protected void NextInternal();
        abstract protected void PreviousInternal();

        public virtual GameItem GetItemAtIndexOffset(int offset)
        {
            // Wraps around the item list. Example with ItemCount 5 and Index 1: offset -3 gives 5
            // - 2 = 3, offset -8 gives -2 + 5 = 3, and offset +6 gives 7 % 5 = 2.
            if (offset < 0)
            {
                if (Index + offset >= 0)
                {
                    return items[Index + offset];
                }
                else
                {
                    int calculatedOffset = ItemCount + (Index + offset);
                    while (calculatedOffset < 0)
                    {
                        calculatedOffset += ItemCount;
                    }
                    return items[calculatedOffset];
                }
            }
            else if (offset > 0)
            {
                int calculatedOffset = (Index + offset) % ItemCount;

                return items[calculatedOffset];
            }
            else
            {
                return items[Index];
            }
        }

        [ContextMenu("Reset")]
        public void ResetIndex()
        {
            ResetIndexInternal();
        }

        /// <summary>
        /// Subclasses override this to reset extra paging state along with Index.
        /// </summary>
        protected virtual void ResetIndexInternal()
        {
            Index = 0;
        }
    }
}
