using PRIBEVAN;
using System;
using UnityEngine;

/// <summary>
/// Alternative restriction handler to await for another rule check.
/// </summary>
public class ActivityRestrictionsHandler : AbstractHandler
{
    [Lantaro.MyChild.Activity]
    [SerializeField]
    private string activityRule;

    public bool DisabledDuringOngoingActivity;
    /// <summary>
    /// Blocked while an activity is ongoing if so configured; otherwise the activity service
    /// decides.
    /// </summary>
    public override bool CanRun()
    {
        if (DisabledDuringOngoingActivity && GlobalProperties.Get<bool>("IsOnGoingActivity"))
        {
            return false;
        }

        return ActivityService.Instance.CanRunActivity(activityRule);
    }
}
