/*
 * Runs the base handler behaviour, then invokes the Inspector-assigned EventsOnRun UnityEvent.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class EventRunCommand : AbstractHandler
{
    public UnityEvent EventsOnRun;

    public override void Run()
    {
        base.Run();
        EventsOnRun.Invoke();
    }
}
