/*
 * Runs its handler when the GameObject is enabled or disabled, chosen by _mode; in RunOnEnable
 * mode it also runs when the game has loaded.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class GameobjectToggledHandler : AbstractHandler
    {
        private enum Mode
        {
            RunOnEnable,
            RunOnDisable
        }

        [SerializeField]
        private Mode _mode = Mode.RunOnEnable;

        protected override void OnGameLoaded()
        {
            if (_mode == Mode.RunOnEnable)
            {
                Run();
            }
        }

        private void OnEnable()
        {
            if (_mode == Mode.RunOnEnable)
            {
                Run();
            }
        }

        void OnDisable()
        {
            // In RunOnDisable mode this is the only place Run is called.
            if (_mode == Mode.RunOnDisable)
            {
                Run();
            }
        }
    }
}
