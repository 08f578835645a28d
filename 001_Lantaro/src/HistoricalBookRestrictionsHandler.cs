/*
 * Runs the normal handler commands when at least one historical book that is not a chapter is
 * unlocked, and runs the FalseCommand list otherwise.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HistoricalBookRestrictionsHandler : AbstractHandler
{
    [SerializeField]
    protected List<CommandBehaviour> FalseCommand;
    public IEnumerable<CommandBehaviour> FalseCommands { get { return FalseCommand; } }

    public override void Run()
    {
        if (RestrictionPasses())
        {
            // Run Success
            base.Run();
            return;
        }

        // Run Fail
        RunFailed();
    }

    protected virtual bool RestrictionPasses()
    {
        var rules = GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>();  // get all items
        // Chapters are filtered out before the check, so an unlocked chapter alone does not make
        // the restriction pass, and an empty rule set means failure.
        return rules
            .Where(t => !(t is HistoricalChapter))
            .Any(t => t.IsUnlocked);
    }

    protected virtual void RunFailed()
    {
        if (!CanRun()) return;
        foreach (CommandBehaviour c in FalseCommands)
        {
            InvokeCommand(c);
        }
    }
}
