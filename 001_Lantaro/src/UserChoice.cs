/*
 * Exposes a slider and a question text. Reset fills them with the first Slider and TextMeshProUGUI
 * found on this object or its children.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserChoice : MonoBehaviour
{
    [SerializeField]
    Slider _slider;
    [SerializeField]
    TextMeshProUGUI _question;

	public Slider Slider
	{
		get
		{
			return _slider;
		}
	}

	public TextMeshProUGUI Question
	{
		get
		{
			return _question;
		}
	}

	void Reset()
    {
        _slider = GetComponentInChildren<Slider>();
        _question = GetComponentInChildren<TextMeshProUGUI>();
    }
}
