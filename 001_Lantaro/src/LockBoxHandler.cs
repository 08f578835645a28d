/*
 * Shows the title and body of the document item at currentIndex in the LockRoomInventory. The
 * inventory is fetched again each time the object is enabled, and the text is refreshed after
 * every left or right shift done by the base WorkRoomHandler.
 */
using System.Linq;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class LockBoxHandler : WorkRoomHandler
{
    public Text title;
    public Text body;

    public void OnEnable()
    {
        currentGameInventory = GameRules<MyChildRules>.Get<GameInventory>("LockRoomInventory");
        Initialize();
        UpdateShowing();
    }

    public override void LeftShift()
    {
        base.LeftShift();
        UpdateShowing();
    }

    public override void RightShift()
    {
        base.RightShift();
        UpdateShowing();
    }

    public override void UpdateShowing()
    {
       
        // Items that are not DocumentItem, or an empty inventory, leave the previous text in place.
        var item = currentGameInventory.Items.ElementAtOrDefault(currentIndex) as DocumentItem;

        if (item != null)
        {
            // Each lookup passes the item's Title or Body, together with its Name and a field key,
            // to the localised text lookup.
            title.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(item.Title, item.Name, "Title");
            body.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(item.Body, item.Name, "Body");
        }
    }
}
