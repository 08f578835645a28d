/*
 * Pages one letter at a time through the documents inventory, showing its localised title and body
 * and setting the action button. It can also move the shown letter into the lock room inventory.
 * OnEnable fetches both inventories, then Initialize resets to the first letter before
 * UpdateShowing draws it.
 */
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LetterHandler : WorkRoomHandler
{
    public Text title;
    public Text body;
    public GameObject actionButton;
    public GameObjectCommand gameObjectCommand;

    private GameInventory _archive;

    public void OnEnable()
    {
        if (gameObjectCommand != null)
            gameObjectCommand.Run();

        currentGameInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory");
        _archive = GameRules<MyChildRules>.Get<GameInventory>("LockRoomInventory");
        Initialize();
        UpdateShowing();
    }

    public override void LeftShift()
    {
        base.LeftShift();
        // The base shift only moves the index and the arrows, so the text is redrawn here.
        UpdateShowing();
    }

    public override void RightShift()
    {
        base.RightShift();
        UpdateShowing();
    }

    public override void UpdateShowing()
    {
        // An empty documents inventory yields no item and shows the blank view.
        GameItem gameItem = currentGameInventory.Items.ElementAtOrDefault(currentIndex);
        DocumentItem doc = gameItem as DocumentItem;

        if (doc != null)
        {
            title.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(doc.Title, doc.Name, "Title");
            body.text  = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(doc.Body,  doc.Name, "Body");

            // The action button is usable only for documents whose CanRespondTo is false.
            SetButtonState(actionButton, !doc.CanRespondTo);
        }
        else
        {
            title.text = string.Empty;
            body.text  = string.Empty;

            SetButtonState(actionButton, false);
        }
    }

    /// <summary>
    /// The object needs both a Button and an Image, and the two are switched together.
    /// </summary>
    private void SetButtonState(GameObject button, bool state)
    {
       button.gameObject.GetComponent<Button>().interactable = state;
       button.gameObject.GetComponent<Image>().enabled = state;
    }

    /// <summary>
    /// Moves the current letter into the lock room archive and shows the letters from the first
    /// again, as on opening.
    /// </summary>
    public void ArchiveLetter()
    {
        GameItem item = currentGameInventory.Items[currentIndex];
        _archive.AddItem(item);
        currentGameInventory.RemoveItem(item);
        // Resetting to the first letter keeps the index inside the shortened list. When viewing
        // index 2 of 3 letters, archiving leaves 2 letters, so index 2 would be past the end.
        Initialize();
        UpdateShowing();
    }
}
