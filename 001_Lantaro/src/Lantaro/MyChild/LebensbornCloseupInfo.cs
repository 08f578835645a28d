/*
 * When given a game item, fills a close-up text field with the document's body text, fetched
 * through DialogueService.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class LebensbornCloseupInfo : MonoBehaviour
    {
        [SerializeField] 
        private TextMeshProUGUI _bodyTextUI;

        public void UpdatedDocumentItem(GameItem item)
        {
            DocumentItem documentItem = item as DocumentItem;
            // Any other item type is logged with its name and type, and the text keeps its
            // previous content.
            if (documentItem == null)
            {
                Log.Error("GameItem", "Did not receive gameitem of type DocumentItem, got " + item.Name + " of type " + item.ItemType + " instead");
                return;
            }

            _bodyTextUI.text = DialogueService.Instance.GetGameData(documentItem.Body, documentItem.ItemNiceNameLocalisationKey);
        }
    }
}
