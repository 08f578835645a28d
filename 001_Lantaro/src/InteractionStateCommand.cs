/*
 * When run, stores the serialized interaction state in the global property ChildInteractionState.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine;

public class InteractionStateCommand : AbstractCommandHandler
{
    [SerializeField]
    InteractionState _state;
    protected override void RunInternal()
    {
        GlobalProperties.Set("ChildInteractionState", _state);
    }
}
