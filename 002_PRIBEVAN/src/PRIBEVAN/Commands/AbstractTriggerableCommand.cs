using System;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// A command whose target is either fixed at construction or supplied when triggered.
    /// </summary>
    public abstract class AbstractTriggerableCommand : INestedCommand, ITriggerCommand
    {
        protected GameObject    gameObject;
        protected MonoBehaviour parent;

        private bool _hasPredefinedTarget;

        protected abstract void RunInternal();

        /// <summary>
        /// A non-null target here marks it predefined. That stays true even after Run(GameObject)
        /// swaps the target.
        /// </summary>
        public AbstractTriggerableCommand(GameObject runOnTarget)
        {
            gameObject = runOnTarget;

            if (gameObject != null)
            {
                _hasPredefinedTarget = true;
            }
        }

        /// <summary>
        /// A pre-defined target is one that was implicitly setup on initialisation (i.e. Should always execute on this target)
        /// </summary>
        /// <returns></returns>
        public bool HasPredefinedTarget()
        {
            return _hasPredefinedTarget;
        }

        /// <summary>
        /// Unlike AbstractCommand, it is skipped while there is no target.
        /// </summary>
        protected virtual bool CanRun()
        {
            return gameObject != null;
        }

        // Required for setting the parent of the command to the event handler.
        // This is used in editor events etc (such as OnGameLoad)
        public void PreRun(MonoBehaviour parent)
        {
            // Falls back to the parent's GameObject only when no target is set yet.
            this.parent = parent;
            if (gameObject == null)
            {
                gameObject = parent.gameObject;
            }
        }

        // Base running method. At this point the target null shouldn't be null, as it should be set on initialisation, and in the PreRun stage.
        public void Run()
        {
            // Exceptions are logged against parent and not rethrown.
            try
            {
                if (!CanRun())
                {
                    return;
                }

                RunInternal();
            }
            catch (Exception e)
            {
                Log.Error("Command", "Caught exception in command: " + e, parent);
            }
        }

        /// <summary>
        /// Replaces the target even when it is predefined. parent must already be set by PreRun,
        /// because the log message reads parent.gameObject.
        /// </summary>
        public void Run(GameObject gameObject)
        {
            this.gameObject = gameObject;
            Log.ErrorIf("Triggerable", gameObject == null, "Triggered command '" + parent.gameObject.name + "' but the gameobject that triggered the command was NULL!", parent.gameObject);
            Run();
        }
    }
}
