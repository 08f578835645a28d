/*
 * Holds references to one feedback item's slider and its question, lower-bound and upper-bound
 * texts, exposed read-only. Reset, run by the editor, fills the slider from the first Slider found
 * on this object or its children.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackQuestion : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;

    [Header("Data")]
    [SerializeField]
    private TextMeshProUGUI _question;

    [SerializeField]
    private TextMeshProUGUI _lowerBound;

    [SerializeField]
    private TextMeshProUGUI _upperBound;

    public Slider Slider { get { return _slider; } }
    public TextMeshProUGUI Question { get { return _question; } }
    public TextMeshProUGUI LowerBound { get { return _lowerBound; } }
    public TextMeshProUGUI UpperBound { get { return _upperBound; } }

    private void Reset()
    {
        _slider = GetComponentInChildren<Slider>();
    }
}
