using UnityEngine;
using PRIBEVAN;
using Lantaro.MyChild.Model;

/// <summary>
/// This class is used to control the sleeping particles FX. The particles have to be shown and hidden based on
/// the child's state values and whether the dialogue blocks them from showing.
/// </summary>
public class SleepController : ManagedBehaviour
{
    [SerializeField] private GameObject _sleepParticles;
    [SerializeField] private InteractionState _childState;
    [SerializeField] private AwayState _childLocation;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
         GlobalProperties.Register("ChildInteractionState", OnStateChanged);
         GlobalProperties.Register("ChildAwayState", OnPositionChanged);
    }

    private void OnStateChanged(GameProperty property)
    {
        _childState = property.Get<InteractionState>();
    }
    
    private void OnPositionChanged(GameProperty property)
    {
        _childLocation = property.Get<AwayState>();
    }


    // Update is called once per frame
    void Update()
    {
        if (!Game.IsReady()) { return; }

        // Sleeping particles show when the child sleeps either in bed or while ill.
        bool bedroomFX = (_childState == InteractionState.Sleeping) && (_childLocation == AwayState.InBed);
        bool infoFX = (_childState == InteractionState.Sleeping) && (_childLocation == AwayState.Ill);

        // While dialogue is active the particles keep whatever state they already had.
        if (Singleton<DialogueService>.Instance.IsActive()) { return; }

        if (bedroomFX || infoFX)
        {
            if (!_sleepParticles.activeSelf) { _sleepParticles.SetActive(true); }
        }
        else if (_sleepParticles.activeSelf) { _sleepParticles.SetActive(false); }
    }
}
