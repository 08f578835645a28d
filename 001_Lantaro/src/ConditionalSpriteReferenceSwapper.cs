/*
 * Picks a sprite out of a spritesheet reference asset according to one global game property. Each
 * entry holds a comparison value, the Resources path of an ImageSpritesheetReference and a sprite
 * index; Initialize turns the entries into conditions using the one shared operator. An evaluation
 * applies the first entry whose condition holds by loading that asset, assigning the indexed
 * sprite and showing the Image. Property changes trigger evaluation only with automatic execution
 * enabled; otherwise Run does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;
using PRIBEVAN.Commands;

public class ConditionalSpriteReferenceSwapper : CommandBehaviour {

	[System.Serializable]
	public class ConditionsSpriteStuff {
        [UnityEngine.SerializeField]
        public GamePropertyConditionalValue value;
        [UnityEngine.SerializeField]
        public int imageIndex;
        [UnityEngine.SerializeField]
        public string resource;
        /// <summary>
        /// Built by Initialize; not set in the inspector.
        /// </summary>
        [HideInInspector]
        public GamePropertyCondition condition;
    }
    #region Variables
    [SerializeField]
	private List<ConditionsSpriteStuff> _conditionalSprites;

    public Image image;

    [MenuMethod("Refresh")]
    [GlobalProperty]
    [Space]
    [SerializeField]
    private string _propertyName;

    [SerializeField]
    private ConditionalOperator _condition;

    [SerializeField, Tooltip("If false, has to be executed throug external command")]
    private bool _automaticExecution = true;

    /// <summary>
    /// Stays false while the operator is None, so each evaluation retries Initialize.
    /// </summary>
    private bool _initialized;
    private string _name;
    #endregion

    #region Properties and Getters
    public override string Name {
        get {
            return _name;
        } set {
            _name = value;
        }
    }
    #endregion
    #region Game events
    
    protected override void OnGameLoaded() {
        base.OnGameLoaded();

        if(_automaticExecution ) {
            GlobalProperties.Register(_propertyName, OnPropertyUpdated);
            // Applies the property's current value right after registering.
            EvaluateConditions();
        }

    }
#endregion
    /// <summary>
    /// Checks only that the list is non-empty and every path string is non-empty; it does not load
    /// the assets.
    /// </summary>
    public bool IsValid() {
        if(_conditionalSprites.IsNullOrEmpty()) {
            Log.Error ("ConditionalSpriteLoader " + this.name + " does not have any conditions set up");
            return false;
        }
        foreach (var conditions in _conditionalSprites) {
            if (string.IsNullOrEmpty (conditions.resource)) {
                return false;
            }
        }
        return true;
    }

    protected override void OnStart() {
        base.OnStart();
        Initialize();
    }

    private void Initialize() {
        if(_initialized) {
            return;
        }

        if(_condition == ConditionalOperator.None) {
            return;
        }

        // Paths are kept exactly as entered and passed unchanged to Resources.Load.
        foreach (var conditionals in _conditionalSprites) {
            conditionals.condition = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, conditionals.value);
        }
        _initialized = true;
    }

    private void OnPropertyUpdated(GameProperty arg0) {
        EvaluateConditions();
    }

    void OnDestroy() {
        if(_automaticExecution) {
            GlobalProperties.Deregister(_propertyName, OnPropertyUpdated);
        }
    }

    private void EvaluateConditions() {
        if(!_initialized) {
            Initialize();
        }
        // Earlier entries win; with no match the image keeps its sprite and visibility.
        foreach (var conditional in _conditionalSprites) {
            if(GlobalProperties.Evaluate(_propertyName, conditional.condition)) {
                LoadAndSwapImage(conditional.resource, conditional.imageIndex);
                break;
            }
        }
    }


    /// <summary>
    /// Loads the reference asset, takes the sprite at index and enables the Image; when the asset
    /// fails to load it logs and changes nothing. The image field must be assigned, as there is no
    /// fallback lookup.
    /// </summary>
    public void LoadAndSwapImage(string resource, int index) {
        ImageSpritesheetReference sheetReference = Resources.Load<ImageSpritesheetReference>(resource);
        if(sheetReference == null) {
            Log.Error("Unable to load ImageSpritesheetReference @ \"" + resource + "\"", gameObject);
            return;
        }
        image.sprite = sheetReference.GetSpriteAtIndex(index);
        image.enabled = true;

        // Releases the reference asset once its sprite has been assigned to the Image.
        Resources.UnloadAsset(sheetReference);
    }

    /// <summary>
    /// Hides the Image after marking its sprite for unloading; the next LoadAndSwapImage enables it
    /// again.
    /// </summary>
    public void UnloadImage() {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        image.enabled = false;
    }

    public override void Run() {
        // external execution
        EvaluateConditions();
    }
}
