/*
 * Shows the sprite of the first listed entry whose condition on a single global property holds.
 * `Initialize` builds each entry's condition once from `_propertyName`, the shared operator and
 * that entry's value. With automatic execution, the component listens for changes to that property
 * from game load until it is destroyed and evaluates once straight away. Otherwise it only updates
 * when `Run` is called.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

public class ConditionalSpriteSwapper : CommandBehaviour
{
    [SerializeField] private List<ConditionsSpriteStuff> _conditionalSprites;
    public Image                                         image;
    [Space]
    
    [MenuMethod("Refresh")][GlobalProperty]
    [SerializeField] private string _propertyName;
    [SerializeField] private ConditionalOperator _condition;
    [SerializeField]
    [Tooltip("If false, has to be executed throug external command")]
    private bool _automaticExecution = true;
    
    private bool _initialized;
    
    [System.Serializable]
    public class ConditionsSpriteStuff
    {
        [SerializeField]
        public GamePropertyConditionalValue value;

        [SerializeField]
        public Sprite sprite;

        [HideInInspector]
        public GamePropertyCondition condition;
    }

    private string _name;


    public override string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        if (_automaticExecution)
        {
            GlobalProperties.Register(_propertyName, OnPropertyUpdated);
            EvaluateConditions();
        }
    }

    /// <summary>
    /// Fails, with a log, on a null or empty list, and fails silently if any entry lacks a sprite.
    /// </summary>
    public bool IsValid()
    {
        if (_conditionalSprites.IsNullOrEmpty())
        {
            Log.Error($"ConditionalSpriteLoader {name} does not have any conditions set up");
            return false;
        }
		
        foreach (var e in _conditionalSprites)
        {
            if (e.sprite == null)
            {
                return false;
            }
        }
        
        return true;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Initialize();
    }

    void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        // With operator `None` the flag stays false, so each later evaluation retries here and the
        // entries' conditions are never built.
        if (_condition == ConditionalOperator.None)
        {
            return;
        }
        
        foreach (var pair in _conditionalSprites)
        {
            pair.condition = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, pair.value);
        }
        
        _initialized = true;
    }

    private void OnPropertyUpdated(GameProperty arg0)
    {
        EvaluateConditions();
    }

    void OnDestroy()
    {
        if (_automaticExecution)
        {
            GlobalProperties.Deregister(_propertyName, OnPropertyUpdated);
        }
    }

    void EvaluateConditions()
    {
        if (!_initialized)
        {
            Initialize();
        }
        
        // List order is priority: the first entry that matches wins. If none matches, the current
        // sprite is left as it is.
        foreach (var pair in _conditionalSprites)
        {
            if (GlobalProperties.Evaluate(_propertyName, pair.condition))
            {
                ChangeImage(pair.sprite);
                break;
            }
        }
    }

    public void ChangeImage(Sprite newSprite)
    {
        // Falls back to an `Image` on the same GameObject when none is assigned.
        if (image == null)
        {
            image = this.GetComponent<Image>();
        }

        image.sprite = newSprite;
    }

    public override void Run()
    {
        EvaluateConditions();
    }
}
