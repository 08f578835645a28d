using UnityEngine;
using UnityEngine.Events;
using TMPro;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

// Used for handling the writing of paper system - allowing the player to choose a response
public class WriteLines : ManagedBehaviour
{
    public TextMeshProUGUI TextField;
    public UnityEvent FinishedWriting;

    TMP_Text _baseTextComponent;
    DocumentItem _documentItem;
    bool _hasFinished = false;

    protected override void OnAwake()
    {
        base.OnAwake();

        _baseTextComponent = TextField.GetComponent<TMP_Text>();
    }

    public void UpdateGameItem(GameItem item)
    {
        _documentItem = item as DocumentItem;
    }

    public void SetupLines()
    {
        if (_documentItem == null)
        {
            PRIBEVAN.Log.Error("Workroom", "Unable to create writable script due to no DocumentItem being set", null);
            return;
        }

        // We have just set the script up
        _hasFinished = false;

        // We need to filter macros
        TextField.text = MyChildRules.GetLocalisedGameText<GameItem>(_documentItem.ResponseText, _documentItem.Name, "ResponseText");
        // Starts with nothing shown; each WriteLine call reveals one more line.
        TextField.maxVisibleLines = 0;
    }

    // Shows the next line on screen
    public void WriteLine()
    {
        TextField.maxVisibleLines += 1;

        // Once every line is visible, the writing is finished
        if (TextField.maxVisibleLines >= TextField.textInfo.lineCount && !_hasFinished)
        {
            _hasFinished = true;

            // Let user know they finished
            FinishedWriting.Invoke();
        }
    }

    // Runs the document's macros when the letter is sent
    public void SendLetter()
    {
        // Needs UpdateGameItem to have set a document first.
        _documentItem.UseMacros();
    }
}
