/*
 * Sets up a baking display for a food ingredient item. UpdateGameItem must run first to store the
 * item as a FoodIngredientItem. UpdateBakingItems then resets the progress image component, loads
 * the item's progress sprites into it and keeps its pickup sound. It also swaps any earlier
 * particle object for a fresh instance of the item's baking particles, hands that system and an
 * optional colour override to the particle command, and marks the item baked.
 */
using System.Collections.Generic;
using System.Linq;
using Audio;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

public class ActivityBake : ManagedBehaviour
{
    [SerializeField]
    ImageReplacementProgress _imageReplacementProgress;

    [SerializeField]
    ItemDisplay _itemDisplay;

    [SerializeField]
    ParticlesCommand _particlesCommand;

    [SerializeField]
    Transform _particlesParentTransform;
    GameObject _particleSystem;
    GameObject _gameObject;

    readonly Vector3 _particlesLocalScaleScale = new Vector3(1.3f, 1.3f, 1f);
    readonly Vector3 _particlesGlobalPosition = new Vector3(184.6f, 191.3f, 0f);
    readonly Vector3 _particlesLocalPosition = new Vector3(-11f, -136.7f, 0);

    string _bakeSound;

    FoodIngredientItem _foodIngredientItem;

    /// <summary>
    /// A non-food item leaves the field null, so the next UpdateBakingItems logs an error and stops
    /// before touching sprites, sound or particles.
    /// </summary>
    public void UpdateGameItem(GameItem item)
    {
        _foodIngredientItem = item as FoodIngredientItem;
        if (_foodIngredientItem == null)
        {
            Log.Error("ActivityBake", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
            return;
        }
    }

    public void UpdateBakingItems()
    {
        if (_imageReplacementProgress == null || _itemDisplay == null)
        {
            Log.Error("ActivityBake", "Not all required components are properly set up");
            return;
        }

        // The reset runs before the ingredient check, so the previous item's progress display is
        // cleared even when the method exits early.
        _imageReplacementProgress.ForceReset();

        var itemName = _itemDisplay.GameItem.Name;

        if (_foodIngredientItem == null)
        {
            Log.Error("ActivityBake", "Food Ingredient not set up on the game item rules - " + itemName);
            return;
        }

        // Kept in a field so PlayBakeSound can replay it later; an early return above leaves the
        // previous item's sound in place.
        _bakeSound = _foodIngredientItem.PickupSFX;

        // Load Sprites from Resource Path
        List<Sprite> bakeSprites = new List<Sprite>();
        // Paths that fail to load are skipped; if none load, UpdateImages is not called and the
        // component keeps whatever images it held after the reset.
        foreach (var resourcePath in _foodIngredientItem.ProgressImageResources)
        {
            var sprite = SimpleResourceHandler.LoadAsset<Sprite>(resourcePath, gameObject);
            if (sprite != null)
            {
                bakeSprites.Add(sprite);
            }

        }

        if (bakeSprites.Count > 0)
        {
            _imageReplacementProgress.UpdateImages(bakeSprites);
        }

        _particleSystem = Resources.Load<GameObject>(_foodIngredientItem.BakingParticles);



        if (_particleSystem != null)
        {
            // Only one spawned particle object is kept at a time, and it is destroyed only when a
            // new prefab has loaded, so a missing prefab leaves the old one running.
            if (_gameObject != null)
            {
                Destroy(_gameObject);
                _gameObject = null;
            }

            AbstractParticleColors particleColors = null;
            if (!string.IsNullOrEmpty(_foodIngredientItem.OverrideParticleColors))
            {
                particleColors = Resources.Load<AbstractParticleColors>(_foodIngredientItem.OverrideParticleColors);
            }

            SetUpParticleSystem(particleColors);
        }

        // Runs whether or not any sprites or particles were loaded.
        _foodIngredientItem.Baked();
    }

    public void CleanupResources()
    {
        _imageReplacementProgress.ForceReset();
    }

    public void PlayBakeSound()
    {
        if (!string.IsNullOrEmpty(_bakeSound))
        {
            Audio.AudioManager.Controller.PlayAudioEvent(_bakeSound, true);
        }
    }

    /// <summary>
    /// The instance is spawned at a fixed world position, then parented with its local position and
    /// scale set explicitly, because assigning transform.parent keeps world placement. The bake
    /// sound plays here, so UpdateBakingItems plays it only when the particle prefab loaded.
    /// </summary>
    void SetUpParticleSystem(AbstractParticleColors particleColors = null)
    {
        _gameObject = Instantiate(_particleSystem, _particlesGlobalPosition, Quaternion.identity);

        if (_gameObject != null)
        {
            _gameObject.name = "CurrentBakeParticleSystem";

            PlayBakeSound();

            _gameObject.transform.parent = _particlesParentTransform;
            _gameObject.transform.localScale = _particlesLocalScaleScale;
            _gameObject.transform.localPosition = _particlesLocalPosition;

            var targetTrasformPs = _gameObject.GetComponent<ParticleSystem>();

            if (_particleSystem != null)
            {
                _particlesCommand.ForceReplaceCurrentParticleSystem(targetTrasformPs);
            }

            if (particleColors != null)
            {
                _particlesCommand.ReplaceParticleColor(particleColors);
            }
                
        }
    }
}
