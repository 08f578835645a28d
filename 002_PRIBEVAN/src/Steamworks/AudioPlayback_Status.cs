/*
 * Steamworks audio playback states, with explicit values from 0 to 3.
 */
namespace Steamworks
{
    public enum AudioPlayback_Status {
	    AudioPlayback_Undefined = 0,
	    AudioPlayback_Playing = 1,
	    AudioPlayback_Paused = 2,
	    AudioPlayback_Idle = 3,
    }
}
