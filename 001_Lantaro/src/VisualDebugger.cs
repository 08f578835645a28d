using System.Linq;
using TMPro;
using UnityEngine;
using PRIBEVAN;

public class VisualDebugger : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _text;

    private void Awake()
    {
#if !DISPLAY_VISUAL_LOGS
        gameObject.SetActive(false);
#endif
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void Update()
    {
#if DISPLAY_VISUAL_LOGS
        if (!Game.IsReady() || Log.VisualLogs.IsNullOrEmpty())
        {
            return;
        }

        _text.text = string.Empty;
        string[] logs = Log.VisualLogs.Values.ToArray();
        string combinedText = string.Join("\n", logs);
        _text.text = combinedText;

#endif
    }
}
