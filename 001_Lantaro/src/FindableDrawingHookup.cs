using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

// Toggle showing a drawing when you find it, and add it to your inventory if so required
public class FindableDrawingHookup : ManagedBehaviour
{
    public UnityEvent PostDialoguEvent = new UnityEvent();

    FindableDrawingItem _findableDrawing;
    Image _image;

    public void OnGameItemUpdated(GameItem gameItem)
    {
        // A non-drawing item leaves the field null, which RunDrawingDialogue then treats as having
        // no dialogue.
        _findableDrawing = gameItem as FindableDrawingItem;

        if (_findableDrawing == null)
        {
            PRIBEVAN.Log.Error("GameItem", "Unable to convert " + gameItem.Name + " of type " + gameItem.ItemType + " to drawingItem", null);
            return;
        }

        // Show drawing on screen
        _image = GetComponent<Image>();
        // The sprite loaded here is released again in OnDestroy.
        SimpleResourceHandler.LoadSpriteForImage(_image, _findableDrawing.GetUpCloseImageResource());
    }

    public void DisableNavigationWhileShowing()
    {
        GameManager.SetIsFindableDrawingBeingShown(true);
    }

    public void ReenableNavigation()
    {
        GameManager.SetIsFindableDrawingBeingShown(false);
    }

    public void RunDrawingDialogue()
    {
        // Drawings without a dialogue need nothing more
        if (_findableDrawing == null ||
            string.IsNullOrEmpty(_findableDrawing.DialogueOnFound))
        {
            return;
        }

        // Set before the dialogue is queued or fired, so the dialogue can read the drawing name.
        GlobalProperties.Set("LastDrawingFound", _findableDrawing.Name, true);

        // If we are in an activity, just queue the dialogue
        // if not, evoke a dialogue directly
        if (ActivityService.Instance.IsAnyActivityStarted())
        {
            ActivityService.Instance.AddDialogue(_findableDrawing.DialogueOnFound);
        }
        else
        {
            GameEventService.Fire(_findableDrawing.DialogueOnFound, this);
        }

        // Invoked only when a dialogue was queued or fired, never on the early return.
        PostDialoguEvent.Invoke();
    }

    public void AddToInventory()
    {
        // Grab inventory
        GameInventory playerInventory = MyChildRules.Get<GameInventory>("PlayerInventory");

        if (playerInventory == null)
        {
            PRIBEVAN.Log.Error("Drawing", "Was unable to find PlayerInventory to add item", null);
            return;
        }

        // The drawing is assumed to be set; this is not checked again here.
        playerInventory.AddItem(_findableDrawing.Name, 1);
    }

    void OnDestroy()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
    }
}
