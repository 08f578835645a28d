using TMPro;
using UnityEngine;
using PRIBEVAN;


/// <summary>
/// This class is used to replace the game data in the values of a TextMeshProUGUI for debugging purposes.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshProGameData : MonoBehaviour
{

    /// <summary>
    /// An editor context-menu action that replaces game-data tokens in the text, with values from
    /// the dialogue service.
    /// </summary>
    [ContextMenu("Replace game data in text")]
    public void ReplaceGameDataInText()
    {
        TextMeshProUGUI textMesh = this.GetComponent<TextMeshProUGUI>();

        if (textMesh == default) { return; }

        textMesh.text = Singleton<DialogueService>.Instance.GetGameData(textMesh.text);
    }
}
