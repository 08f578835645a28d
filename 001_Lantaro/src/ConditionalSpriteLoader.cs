/*
 * Swaps the sprite shown on a UI Image according to one global game property. Each list entry
 * pairs a comparison value with a sprite resource path, and Initialize turns every entry into a
 * condition on the property using the one shared operator. Each evaluation walks the list and
 * loads the sprite of the first entry whose condition holds. With automatic execution the
 * component listens for property changes once the game has loaded; without it, only Run triggers
 * an evaluation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;
using PRIBEVAN.Commands;

public class ConditionalSpriteLoader : CommandBehaviour {

	[System.Serializable]
	public class ConditionsStuff {
        [UnityEngine.SerializeField]
        public GamePropertyConditionalValue value;
        [UnityEngine.SerializeField, AssetPath.Attribute(typeof(Sprite), false)]
        public string resource;
        [HideInInspector]
        public GamePropertyCondition condition;
    }
    #region Variables
    [SerializeField]
	private List<ConditionsStuff> _conditionalSprites;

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
    /// Becomes true only after the conditions are built; while the operator is None it stays false,
    /// so every evaluation calls Initialize again.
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
            // Evaluates at once so the image matches the property's current value without waiting
            // for a change.
            EvaluateConditions();
        }

    }
#endregion
    /// <summary>
    /// Loads every listed sprite to check its path, returning false on a null or empty list or at
    /// the first path that does not resolve to a Sprite under Resources.
    /// </summary>
    public bool IsValid() {
        if(_conditionalSprites.IsNullOrEmpty()) {
            Log.Error ("ConditionalSpriteLoader " + this.name + " does not have any conditions set up");
            return false;
        }
        foreach (var conditions in _conditionalSprites) {
            if(UnityEngine.Resources.Load<Sprite>(AssetPath.ConvertToResourcesPath (conditions.resource, false)) == null) {
                Log.Error ("ConditionalSpriteLoader " + this.name + " has invalid resource path " + conditions.resource);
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

        // With operator None no conditions are built and each entry's condition stays unset.
        if(_condition == ConditionalOperator.None) {
            return;
        }

        foreach (var conditionals in _conditionalSprites) {
            conditionals.condition = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, conditionals.value);
            // The path is rewritten in place, so after Initialize each resource already holds the
            // Resources path that ChangeImage receives.
            conditionals.resource = AssetPath.ConvertToResourcesPath(conditionals.resource, false);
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
        // First match wins, so earlier entries take priority; when nothing matches, the current
        // sprite is left as it is.
        foreach (var conditional in _conditionalSprites) {
            if(GlobalProperties.Evaluate(_propertyName, conditional.condition)) {
                ChangeImage(conditional.resource);
                break;
            }
        }
    }


    public void ChangeImage(string newResource) {
        //Unload current
        if(image == null) {
            // Falls back to the Image on the same GameObject when none is assigned.
            image = GetComponent<Image>();
        }

        // The current sprite is marked for unloading before the new one is loaded into the same
        // Image.
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        SimpleResourceHandler.LoadSpriteForImage(image, newResource);
    }

    public override void Run() {
        // external execution
        EvaluateConditions();
    }

    /// <summary>
    /// Uses the assigned image field as is, with no fallback lookup.
    /// </summary>
    public void Unload() {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
    }
}
