/*
 * Keeps a TextMeshProUGUI's font in step with the current language. Initialisation caches the
 * component, its starting font and bold bit, and subscribes to the localisation service's
 * language-updated event. Each update lets LocalisationService.UpdateUI restyle this component,
 * then restores the cached font if none is left. The serialized flag moves initialisation from
 * Awake to game load.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

// This script toggle font asset completly by standarised names.
public class TextMeshProLocalisationFontListener : ManagedBehaviour, ILocalisedUI
{
    [SerializeField]
    private bool _willInitialiseOnGameLoaded;
    
    /// <summary>
    /// AutoFieldKey for translation
    /// </summary>
    public string LocalisationKey { get; private set; }
    /// <summary>
    /// TextMesh component
    /// </summary>
    public TextMeshProUGUI TextMeshGUI
    {
        get
        {
            if(!_isInitialised) Log.Error("Localisation", this.gameObject.name + " component is not initialised", this.gameObject);

            return _textMesh;
        }
    }
    private TextMeshProUGUI _textMesh;
    /// <summary>
    /// Origial font asset for TextMeshPro
    /// </summary>
    public TMP_FontAsset OriginalFontAsset { get; set; }
    /// <summary>
    /// Orignal bold value
    /// </summary>
    public FontStyles OriginalBoldValue { get; set; } // true == Bold
    private bool _isInitialised = false;
    protected override void OnAwake()
    {
        base.OnAwake();
        // With the flag set, Awake does nothing and OnGameLoaded initialises instead.
        if (_willInitialiseOnGameLoaded) return;
        Initialise();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        if (_willInitialiseOnGameLoaded) Initialise();
        UpdateText();
    }

    private void Initialise()
    {
        if (_isInitialised) return;
        // The flag is set before the component lookup, so a missing component is not searched for
        // again. In that case TextMeshGUI returns null.
        _isInitialised = true;
        _textMesh = this.GetComponent<TextMeshProUGUI>();
        if (_textMesh == null)
        {
            Log.Warn("Localization", "Unable to find TextMeshPro component connected to " + name, this.gameObject);
            return;
        }
        OriginalFontAsset = _textMesh.font;
        // Only the Bold bit is kept, so the value is either FontStyles.Bold or FontStyles.Normal.
        OriginalBoldValue = (_textMesh.fontStyle & FontStyles.Bold);

        // Removing before adding keeps at most one subscription if this runs again.
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
        LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
        
    }

    private void LanguageUpdated()
    {
        UpdateText();
    }

    private void OnDestroy()
    {
        // Unsubscribes only if Initialise ran, because only then was the listener added.
        if (_isInitialised)
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
    }

    protected override void OnRegister()
    {
        Game.Register(this);
        base.OnRegister();
    }

    [ContextMenu("Update Text")]
    public void UpdateText()
    {
        LocalisationService.UpdateUI(this);
        // The cached font is a fallback for when UpdateUI leaves no font assigned.
        if (TextMeshGUI.font == null)
            TextMeshGUI.font = OriginalFontAsset;
    }

    void OnEnable()
    {
        // When initialisation waits for game load, the first update also waits for OnGameLoaded.
        if(!_willInitialiseOnGameLoaded)
        {
            UpdateText();
        } 
        
    }
}
