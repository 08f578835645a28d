using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using Log = PRIBEVAN.Log;

/// <summary>
/// Pulses a navigation button for the navigation linked to a configured activity. At initialization
/// it resolves the activity, then that activity's `Navigation`, from the game rules. It is
/// interactable while that navigation is unlocked. It is mandatory only when a path exists and its
/// next step is this navigation, and the base class's subscription to path updates re-checks this
/// whenever the path changes.
/// </summary>
public class NavigationIndicator : BaseIndicator
{
    [Activity(typeof(NavigationActivity))] [SerializeField] private string _activityType;
    public NavigationButton navigationButton;

    private Navigation _navigation;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    protected override bool OnInitialize()
    {
        if (string.IsNullOrEmpty(_activityType))
        {
            Log.Error("Indicator", $"Indicator {name} has null or empty activity. Disabling self", gameObject);
            return false;
        }
        
        if (!GameRules<MyChildRules>.Contains<Activity>(_activityType))
        {
            Log.Error("Indicator", $"Indicator {name} has invalid activity named {_activityType}. Disabling self", gameObject);
            enabled = false;
            return false;
        }
        
        _activity = GameRules<MyChildRules>.Get<Activity>(_activityType);
        _navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(_activity.Navigation);

        return base.OnInitialize();
    }

    protected override bool IsMandatory()
    {  
        // With no active path nothing is mandatory, which also keeps `NextNavigationInPath` from
        // being asked for a step.
        if (Singleton<NavigationService>.Instance.HasAnyPath() == false)
        {
            return false;
        }
        var nextNav = Singleton<NavigationService>.Instance.NextNavigationInPath();
        return nextNav == _navigation;
    }

    protected override bool IsInteractable()
    {
        return _navigation.IsUnlocked();
    }
}
