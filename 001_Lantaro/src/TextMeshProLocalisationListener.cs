/*
 * Localises one TextMeshPro text. At initialisation it keeps the component's current text as a
 * template. When LocalisationService has the key, each update replaces the text with
 * DialogueService.GetGameData for that template and key, restyles through UpdateUI, restores the
 * cached font if none is left, and can raise OnTextUpdated. It subscribes to language updates only
 * when a key is set. The serialized flag moves initialisation from Awake to game load.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

// v31. This script toggle font asset completly by standarised names.
public class TextMeshProLocalisationListener : ManagedBehaviour, ILocalisedUI
{
    /// <summary>
    /// Custom value for determining whether it is localized priorly.
    /// This is useful now, because of some object are child of dependant prefab.
    /// </summary>
    [SerializeField]
    private string _localisationKey;
    /// <summary>
    /// AutoFieldKey for translation
    /// </summary>
    public string LocalisationKey
    {
        get
        {
            return _localisationKey;
        }
        set
        {
            _localisationKey = value;
            // Subscribes when a key arrives after initialisation, because Initialise returns
            // before subscribing when the key is empty. Setting an empty key does not remove an
            // existing listener.
            if (_isInitialised && !string.IsNullOrEmpty(value))
            {
                LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
                LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
            }
            // The new key is applied at once unless updates wait for game load.
            if (!_willInitialiseOnGameLoaded) UpdateText();
        }
    }
    [SerializeField]
    private bool _willInitialiseOnGameLoaded;
    private string _originalText;
    private TMP_Text _tmpText;
    /// <summary>
    /// TextMesh component
    /// </summary>
    public TextMeshProUGUI TextMeshGUI
    {
        get
        {
            if(!_isInitialised) Log.Error("Localisation", _localisationKey + " component is not initialised", this.gameObject);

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
    public UnityEvent OnTextUpdated = new UnityEvent();
    [SerializeField]
    private bool _announceTextUpdated = false;
    private bool _isInitialised = false;
    protected override void OnAwake()
    {
        base.OnAwake();
        if (_willInitialiseOnGameLoaded) return;
        GetComponentsIfNecessary();
        Initialise();
    }

    private void GetComponentsIfNecessary()
    {
        // Returns early only if both components were found. When there is a TMP_Text but no
        // TextMeshProUGUI, the lookup repeats on each call.
        if (_tmpText != null && _textMesh != null) return;
        _tmpText = this.GetComponent<TMP_Text>();
        _textMesh = this.GetComponent<TextMeshProUGUI>();
        if (_tmpText == null)
        {
            Log.Warn("Localization", "Unable to find TextMeshPro component connected to " + name, this.gameObject);
            return;
        }
        // Font and bold bit come from the TMP_Text base type, so any TextMeshPro text component
        // supplies them. TextMeshGUI only yields the UGUI variant.
        OriginalFontAsset = _tmpText.font;
        OriginalBoldValue = (_tmpText.fontStyle & FontStyles.Bold);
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
        
                
        GetComponentsIfNecessary();
        // Set after the lookup, so TextMeshGUI stops logging its error even if the component is
        // missing.
        _isInitialised = true;
        Log.ErrorIf("Localisation", _textMesh == null , "Unable to find text mesh pro component", this.gameObject);
        // The first text is kept and passed to every later update, so each translation starts from
        // the same source text rather than the previous result.
        _originalText = _tmpText.text;
        // Without a key the component counts as initialised but does not follow language changes
        // until the setter supplies a key.
        if (string.IsNullOrEmpty(LocalisationKey)) return;
        
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
        LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
    }
    private void LanguageUpdated()
    {
        UpdateText();
    }

    private void OnDestroy()
    {
        if (_isInitialised)
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
    }

    protected override void OnRegister()
    {
        Game.Register(this);
        base.OnRegister();
    }

    /// <summary>
    /// Set text of TextMeshProUGUI component to translated value of AutoFieldKey key.
    /// </summary>
    [ContextMenu("Update Text")]
    public void UpdateText()
    {
        // When the key is missing, nothing changes: the text, font and event all stay untouched.
        if(LocalisationService.HasKey(LocalisationKey))
        {
            _tmpText.text = DialogueService.Instance.GetGameData(_originalText, LocalisationKey);
            LocalisationService.UpdateUI(this);
            
            if (_tmpText.font == null)
                _tmpText.font = OriginalFontAsset;
            
            // The event fires only when the serialized announce flag is on.
            if (_announceTextUpdated && OnTextUpdated != null)
                OnTextUpdated.Invoke();
        }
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
