/*
 * Keeps a UI button interactable only while at least one of its configured activities has an
 * unlocked navigation. When pressed, it runs the first such activity that ActivityService also
 * accepts. Activity names resolve through GameRules into activity-navigation pairs. These pairs
 * are cached once the game loads, or lazily on the first Update or Run. Update polls every frame,
 * but does nothing until loading finishes, or while the current place differs from the parent
 * panel's name.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ActivityButton : AbstractButton
{
    [Lantaro.MyChild.Activity, SerializeField]
    protected List<string> activities;

    /// <summary>
    /// Pairs follow the order of activities. Names that fail to resolve are skipped with an error,
    /// but a pair may still hold a null navigation, which Update and Run pass over.
    /// </summary>
    protected List<KeyValuePair<Lantaro.MyChild.Model.Activity, Lantaro.MyChild.INavigation>> _cachedActivityNavigationPairs;

    public UnityEvent OnValidPress;
    public UnityEvent OnInvalidPress;

    public IEnumerable<string> Activities { get { return activities; } }

    /// <summary>
    /// Stays null without a MultiScenePanel parent; Update then runs whatever the current place is.
    /// </summary>
    private string _rootSceneName;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        CacheActivities();

        var scene = GetComponentInParent<Lantaro.MyChild.MultiScenePanel>();

        if (scene != null)
        {
            _rootSceneName = scene.GameObjectName;
        }

        // Set last so Update starts only once the cache and scene name are ready.
        canUpdate = true;
    }

    protected virtual void CacheActivities()
    {
        _cachedActivityNavigationPairs = new List<KeyValuePair<Lantaro.MyChild.Model.Activity, Lantaro.MyChild.INavigation>>(activities.Count);

        foreach (string activityName in activities)
        {
            var activity = GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.Model.Activity>(activityName, false);
            if (activity == null)
            {
                Log.Error("ActivityButton", "ActivityButton unable to load activity with name " + activityName, GameObject);
                continue;
            }

            var navigation = GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.INavigation>(activity.Navigation, false);

            _cachedActivityNavigationPairs.Add(new KeyValuePair<Lantaro.MyChild.Model.Activity, Lantaro.MyChild.INavigation>(activity, navigation));
        }
    }

    private bool canUpdate;
    private void Update()
    {
        if (_button == null)
            return;

        if (!canUpdate)
            return;

        if (_rootSceneName != null && GameTimeService.Instance.Place != _rootSceneName)
            return;

        if (_cachedActivityNavigationPairs == null)
            CacheActivities();

        // The first unlocked navigation decides the result; for example, pairs [locked, unlocked]
        // enable the button via the second pair.
        foreach (var pair in _cachedActivityNavigationPairs)
        {
            var navigation = pair.Value;

            if(navigation != null)
            {
                if (navigation.IsUnlocked())
                {
                    _button.interactable = true;
                    return;
                }
            }
        }

        _button.interactable = false;
    }

    public override void Run()
    {
        base.Run();

        if (_cachedActivityNavigationPairs == null)
            CacheActivities();

        foreach (var pair in _cachedActivityNavigationPairs)
        {
            var navigation = pair.Value;
            Debug.LogError("navigation  :" + (navigation != null ? navigation.Name : null));
            if(navigation != null)
            {
                if (navigation.IsUnlocked())
                {
                    var activity = pair.Key;

                    // An unlocked activity that ActivityService refuses is skipped, so a later
                    // pair can still run.
                    if (!ActivityService.Instance.CanRunActivity(activity, false, true))
                        continue;

                    ActivityService.Instance.RunActivity(activity.Name);
                    
                    // Any of these three school places also triggers the school achievement check.
                    if (navigation.Name == "School" || navigation.Name == "SchoolYard" || navigation.Name == "SchoolRoad")
                    {
                        CheckAchievement.Instance.SchoolAchievement();
                    }

                    if (OnValidPress != null)
                        OnValidPress.Invoke();

                    return;
                }
            }
        }

        // Reached only when no pair is both unlocked and runnable, including when the list is
        // empty.
        if(OnInvalidPress != null)
            OnInvalidPress.Invoke();
    }
}
