/*
 * Exposes one public method per ball sound (throw, bounce, catch), each playing its serialized
 * audio event through the audio manager's controller.
 */
using Audio;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;

namespace Lantaro.MyChild
{
public class BallAudio : ManagedBehaviour
{

	[Audio.AudioEvent][SerializeField]
	string _audioBallThrow;
	[Audio.AudioEvent][SerializeField]
	string _audioBallBounce;
	[Audio.AudioEvent][SerializeField]
	string _audioBallCatch;
	
	public void AudioBallThrow()
	{
		Audio.AudioManager.Controller.PlayAudioEvent(_audioBallThrow);	
	}

	public void AudioBallBounce()
	{
		Audio.AudioManager.Controller.PlayAudioEvent(_audioBallBounce);	
	}

	public void AudioBallCatch()
	{
		Audio.AudioManager.Controller.PlayAudioEvent(_audioBallCatch);
	}

}

}
