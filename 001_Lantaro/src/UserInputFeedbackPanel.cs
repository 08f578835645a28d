/*
 * A panel exposing an input field and a button, where Clear empties the input field's text.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine.UI;

public class UserInputFeedbackPanel : AbstractPanel
{
    [UnityEngine.SerializeField]
    InputField _inputField;

    [UnityEngine.SerializeField]
    Button _button;

	public InputField InputField { get { return _inputField; } }
	public Button Button { get { return _button; } }

	public void Clear()
	{
		InputField.text = string.Empty;
	}
}
