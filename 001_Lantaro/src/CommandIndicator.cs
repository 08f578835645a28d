/*
 * Lets outside code switch the pulse on or off with `SetIndicatorState`. One flag answers both the
 * mandatory and the interactable check, and each call re-runs the base class's decision at once.
 */
using PRIBEVAN;
using UnityEngine;

public class CommandIndicator : BaseIndicator
{
    private bool _isEnabled;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    public void SetIndicatorState(bool state)
    {
        _isEnabled = state;
        OnGameStateUpdated();
    }

    protected override bool IsMandatory()
    {
        return _isEnabled;
    }

    protected override bool IsInteractable()
    {
        return _isEnabled;
    }
}
