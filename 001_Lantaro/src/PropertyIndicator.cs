using PRIBEVAN;
using UnityEngine;

/// <summary>
/// Pulses while a boolean global property is true, because both the mandatory and the interactable
/// check read that one property. The property is resolved once at initialization, and a blank or
/// unknown name fails it. The value is only re-read when one of the base class's subscribed events
/// re-runs the check.
/// </summary>
public class PropertyIndicator : BaseIndicator
{
    [GlobalProperty(typeof(bool))] [SerializeField]
    private string _propertyName;

    private GameProperty _gameProperty;
    

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    protected override bool OnInitialize()
    {
        
        if(string.IsNullOrEmpty(_propertyName))
        {
            Log.Error("Indicator", $"PropertyIndicator has null or empty property name");
            return false;
        }

        if (!GlobalProperties.Contains(_propertyName))
        {
            Log.Error("Indicator", $"PropertyIndicator has invalid property name {_propertyName}");
            return false;
        }
        
        // Kept so each check reads the property's current value without looking up the name again.
        _gameProperty = GlobalProperties.Instance[_propertyName];

        return base.OnInitialize();
    }

    protected override bool IsMandatory()
    {
        return _gameProperty.Get<bool>();
    }

    protected override bool IsInteractable()
    {
        return _gameProperty.Get<bool>();
    }
}
