/*
 * Plays a music event through AudioManager.Controller, leaving it to the controller how to use the
 * restartIfPlaying flag fixed at construction.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class PlayMusicCommand : AbstractCommand
    {
        private string _audioEvent = null;
        private bool _restartIfPlaying = true;
        public PlayMusicCommand(string audioName, bool restartIfPlaying) : base()
        {
            _audioEvent = audioName;
            _restartIfPlaying = restartIfPlaying;
        }

        protected override void RunInternal()
        {
            Audio.AudioManager.Controller.PlayMusicEvent(_audioEvent, _restartIfPlaying);
        }
    }
}
