/*
 * Checks a named inventory and runs the normal handler commands when it holds matching items, or
 * the FalseCommand list otherwise. An item matches if it is of any type when no type is set, of
 * the one type that is set, or of either of two types.
 */
using PRIBEVAN.Commands;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryRestrictionsHandler : AbstractHandler
{
    [SerializeField]
    protected List<CommandBehaviour> FalseCommand;
    public IEnumerable<CommandBehaviour> FalseCommands { get { return FalseCommand; } }

    [Lantaro.MyChild.InventoryAttribute]
    [SerializeField]
    private string InventoryRule;

    [SerializeField]
    private ItemType specificType;

    [Tooltip("Used in conjuction of Specific Type to check for multiple item types")]
    [SerializeField]
    private ItemType secondarySpecificType;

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
        var rule = GameRules<MyChildRules>.Get<GameInventory>(InventoryRule, false);
        // A missing inventory counts as a failed restriction, so the false commands run.
        if (rule == null) return false;

        if (specificType == ItemType.None)
        {
            return rule.Items.Count > 0;
        }

        if (secondarySpecificType == ItemType.None)
        {
            return rule.ItemsByType(specificType).Count > 0;
        }
        // Either type having at least one item is enough; the secondary type is consulted only
        // when the primary type is not None.
        return rule.ItemsByType(specificType).Count > 0 || rule.ItemsByType(secondarySpecificType).Count > 0;
    }

    protected virtual void RunFailed()
    {
        // Failure commands are skipped entirely when CanRun returns false.
        if (!CanRun()) return;
        foreach (CommandBehaviour c in FalseCommands)
        {
            InvokeCommand(c);
        }
    }
}
