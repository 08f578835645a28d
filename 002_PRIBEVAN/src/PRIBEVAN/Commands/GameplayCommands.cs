/*
 * Four thin commands that each hold one Gameplay action, fixed at construction, and forward to it
 * when run: Run, Cancel, PauseCoroutine and ResumeCoroutine. FrameworkCommand builds all four for
 * the same action.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class RunGameplayCommand : AbstractCommand
    {
        Gameplay _action;

        public RunGameplayCommand(Gameplay action) : base()
        {
            _action = action;
        }

        protected override void RunInternal()
        {
            _action.Run();
        }
    }

    public class CancelGameplayCommand : AbstractCommand
    {
        Gameplay _action;

        public CancelGameplayCommand(Gameplay action) : base()
        {
            _action = action;
        }

        protected override void RunInternal()
        {
            _action.Cancel();
        }
    }

    public class PauseGameplayCommand : AbstractCommand
    {
        Gameplay _action;

        public PauseGameplayCommand(Gameplay action) : base()
        {
            _action = action;
        }

        protected override void RunInternal()
        {
            // Pause and resume act on the action's coroutine through PauseCoroutine and
            // ResumeCoroutine.
            _action.PauseCoroutine();
        }
    }

    public class ResumeGameplayCommand : AbstractCommand
    {
        Gameplay _action;

        public ResumeGameplayCommand(Gameplay action) : base()
        {
            _action = action;
        }

        protected override void RunInternal()
        {
            _action.ResumeCoroutine();
        }
    }
}
