/*
 * On Awake, writes Application.version into the assigned text field, or does nothing if none is
 * assigned.
 */
using UnityEngine;
using TMPro;

public class VersionNumberDisplay : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _textContainer;

    #region Monobehaviour
    private void Awake()
    {
        if (_textContainer != null)
        {
            _textContainer.text = Application.version;
        }
    }
    #endregion
}
