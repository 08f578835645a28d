/*
 * Pulses a button for one named activity. The activity is resolved from the game rules at
 * initialization, and a missing or unknown name fails initialization. It counts as interactable
 * when the activity service says the activity can run. It counts as mandatory when the current
 * mandatory activity's name begins with this type, or when this activity is listed among the
 * current mandatory activities under a name that has the highest priority.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class InteractableIndicator : BaseIndicator
{
    [SerializeField][Activity] public string _activityType;
    public Button button;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    protected override bool OnInitialize()
    {
        
        if(string.IsNullOrEmpty(_activityType))
        {
            Log.Error("Indicator", $"Indicator {name} has null or empty activity. Disabling self", gameObject);
            // Returns without setting `enabled` here, but `Initialize` assigns the false result to
            // `enabled` anyway.
            return false;
        }

        if (!GameRules<MyChildRules>.Contains<Activity>(_activityType))
        {
            Log.Error("Indicator", $"Indicator {name} has invalid activity named {_activityType}. Disabling self", gameObject);
            enabled = false;
            return false;
        }
        
        _activity = GameRules<MyChildRules>.Get<Activity>(_activityType);

        return base.OnInitialize();
    }

    protected override bool IsMandatory()
    {
        // A prefix match, so any current mandatory name that begins with `_activityType` counts.
        return Singleton<ActivityService>.Instance.GetCurrentMandatoryActivity().StartsWith(_activityType) || HaveLabel();
    }

    protected override bool IsInteractable()
    {
        return Singleton<ActivityService>.Instance.CanRunActivity(_activity, false);
    }

    bool HaveLabel()
    {
        var name = Singleton<ActivityService>.Instance.GetMandatoryNameIfListedInCurrentMandatories(_activity);

        // The placeholder name "AnyActivity" and an unlisted activity never count as a label.
        if (string.IsNullOrEmpty(name) || name == "AnyActivity")
        {
            return false;
        }
        
        return Singleton<ActivityService>.Instance.CheckIfActivityIsHighestPriority(name);
    }
}
