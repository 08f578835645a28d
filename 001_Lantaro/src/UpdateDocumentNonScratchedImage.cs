/*
 * Loads a document item's not-blurred sprite into an image, and marks that sprite for unloading on
 * request. An item that is not a DocumentItem only logs an error with its name and type.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpdateDocumentNonScratchedImage : MonoBehaviour
{
    public Image image;

    public void UpdatedDocumentItem(GameItem item)
    {
        DocumentItem unlockableItem = item as DocumentItem;
        if (unlockableItem == null)
        {
            Log.Error("GameItem", "Did not receive gameitem of type DocumentItem, got " + item.Name + " of type " +item.ItemType +" instead", null);
            return;
        }

        SimpleResourceHandler.LoadSpriteForImage(image,unlockableItem.ResourceNotBlurred);
    }

    public void UnloadImage()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
    }
}
