/*
 * Finds the game's Calendar once the game has loaded and runs its free-time activity, with this
 * object or a given one as invoker. OnStart covers services that finished their pulse before this
 * object started.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine;

public class AttackClockToCalender : ManagedBehaviour
{
    [SerializeField] Calendar _calendar;

    protected override void OnStart()
    {
        base.OnStart();
        if (ServiceManager.Instance.FinishedPulse)
        {
            OnGameLoadedInternal();
        }
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        OnGameLoadedInternal();
    }

    private void OnGameLoadedInternal()
    {
        _calendar = Game.Find<Calendar>();
    }

    public void RunFreeTimeActivity()
    {
        _calendar.FreeActivity.Run(gameObject);
    }
    public void RunFreeTimeActivity(GameObject invoker)
    {
        _calendar.FreeActivity.Run(invoker);
    }
}
