using UnityEngine;
using System;


namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Runs once a target is known. With no target given, PreRun takes the parent's GameObject.
    /// </summary>
    public abstract class AbstractCommand : INestedCommand
    {
        protected GameObject   gameObject;
        protected MonoBehaviour parent;

        protected abstract void RunInternal();

        protected AbstractCommand(GameObject runOnTarget = null)
        {
            gameObject = runOnTarget;
        }
        
        // Required for setting the parent of the command to the event handler.
        // This is used in editor events etc (such as OnGameLoad)
        public void PreRun(MonoBehaviour parent)
        {
            this.parent = parent;
            if (gameObject == null)
            {
                gameObject = parent.gameObject;
            }
        }

        /// <summary>
        /// Runs by default even without a target; subclasses can narrow this.
        /// </summary>
        protected virtual bool CanRun()
        {
            return true;
        }

        // Base running method. At this point the target null shouldn't be null, as it should be set on initialisation, and in the PreRun stage.
        public void Run()
        {
            // Exceptions are logged against parent and swallowed, so the caller continues.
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
    }
}
