/*
 * Plays a serialized audio event, restarting it if it is still playing, each time the required
 * Button on this object is clicked; the Button is fetched in OnAwake and the listener is added in
 * OnStart.
 */
using Audio;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class AutomaticButtonAudioHookup : PRIBEVAN.ManagedBehaviour
{
	Button _button;

	[Audio.AudioEvent]
	[SerializeField]
	string _audioEvent = "SFX/ButtonClick";

	protected override void OnAwake()
	{
		_button = GetComponent<Button>();

		base.OnAwake();
	}

	protected override void OnStart()
	{
		if (_button != null)
		{
			_button.onClick.AddListener(ButtonPressed);
		}

		base.OnStart();
	}

	void ButtonPressed()
	{
		AudioManager.Controller.PlayAudioEvent(_audioEvent, restartIfPlaying: true);
	}
}
