/*
 * Prepares and runs one crafting step for a CraftingItem. UpdateGameItem stores the item, then
 * UpdateBakingItems resets the progress image, loads the current and next progress sprites into it
 * and spawns the item's particle prefab under a fixed parent, which also starts the crafting
 * sound. UpdateCfartingStatus ends the step by stopping that sound and advancing the item's
 * progress, so the calls must come in that order.
 */
using System;
using Audio;
using PRIBEVAN;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCraft : ManagedBehaviour
{
	[SerializeField]
	private ImageReplacementProgress _imageReplacementProgress;
	
	[SerializeField]
	private ItemDisplay _itemDisplay;
	
	[SerializeField]
	private ParticlesCommand _particlesCommand;

	[SerializeField]
	private Transform _particlesParentTransform;

	[Inventory(AllowNull = true), SerializeField]
	private string _inventoryName;


	private Sprite _sprite;
	private GameObject _particleSystem;
	private GameObject _gameObject;
	private string _craftingSound;

	private CraftingItem _craftingIngredientItem;
	
	private readonly Vector3 _particlesLocalScaleScale = new Vector3(1.3f, 1.3f, 1f);
	private readonly Vector3 _particlesGlobalPosition = new Vector3(184.6f, 191.3f, 0f);
	private readonly Vector3 _particlesLocalPosition = new Vector3(-11f, -136.7f, 0f);
	
	public void UpdateGameItem(GameItem item)
	{
		_craftingIngredientItem = item as CraftingItem;
		if(_craftingIngredientItem == null)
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

		_imageReplacementProgress.ForceReset();

		var itemName = _itemDisplay.GameItem.Name;		
		if (_craftingIngredientItem == null)
		{
			Log.Error("ActivityBake", "Food Ingredient not set up on the game item rules - " + itemName);
			return;
		}

		List<Sprite> spritesToBeLoaded = new List<Sprite>();
		// A finished item gets no sprites, sound or particles; only the error in the else branch
		// is logged.
		if (!_craftingIngredientItem.IsFinished())
		{
			_craftingIngredientItem.SetDestinationInventory(_inventoryName);
			// The current and next stage sprites are handed to the progress component in that
			// order.
			spritesToBeLoaded.Add(SimpleResourceHandler.LoadAsset<Sprite>(_craftingIngredientItem.GetCurrentProgressResource(), gameObject));
			spritesToBeLoaded.Add(SimpleResourceHandler.LoadAsset<Sprite>(_craftingIngredientItem.GetNextProgressResource(), gameObject));
			_craftingSound = _craftingIngredientItem.PickupSFX;
			if (spritesToBeLoaded.Count > 0)
			{
				_imageReplacementProgress.UpdateImages(spritesToBeLoaded);
			}

			_particleSystem = Resources.Load<GameObject>(_craftingIngredientItem.CraftingParticles);
			if (_particleSystem != null)
			{
				// The instance from an earlier call is destroyed first, so at most one particle
				// object spawned here exists at a time.
				if(_gameObject != null)
				{
					UnityEngine.Object.Destroy(_gameObject);
					_gameObject = null;
				}
				
				AbstractParticleColors particleColors = null;
				// The colour override is optional; with no path set, no colour replacement is
				// applied to the particles.
				if(!string.IsNullOrEmpty(_craftingIngredientItem.OverrideParticleColors))
				{
					particleColors = Resources.Load<AbstractParticleColors>(_craftingIngredientItem.OverrideParticleColors);
				}
				SetUpParticleSystem( particleColors );
			}
		}
		else
		{
			Log.Error("Crafting: ", "There is problem with the Progress Image Resources, please check");
		}
	}

	public void PlayCraftSound()
	{
		if (!string.IsNullOrEmpty(_craftingSound))
		{
			AudioManager.Controller.PlayAudioEvent(_craftingSound);
		}
	}

	public void StopCraftSound()
	{
		if (!string.IsNullOrEmpty(_craftingSound))
		{
			AudioManager.Controller.StopAudioEvent(_craftingSound);
		}
	}

	private void SetUpParticleSystem(AbstractParticleColors particleColors = null)
	{
		_gameObject = UnityEngine.Object.Instantiate(_particleSystem, _particlesGlobalPosition, Quaternion.identity);
		if (_gameObject != null)
		{
			_gameObject.name = "CurrentCraftingParticleSystem";
			// Assigning transform.parent keeps the world position, so the local scale and position
			// set below are what finally place the instance under the parent.
			_gameObject.transform.parent = _particlesParentTransform;
			PlayCraftSound();
			
			_gameObject.transform.localScale = _particlesLocalScaleScale;
			_gameObject.transform.localPosition = _particlesLocalPosition;
			
			var particles = _gameObject.GetComponent<ParticleSystem>();
			if (_particleSystem != null)
			{
				// The new ParticleSystem replaces whatever the particles command held, so the
				// command drives the freshly spawned instance.
				_particlesCommand.ForceReplaceCurrentParticleSystem(particles);
			}
			if(particleColors != null)
			{
				_particlesCommand.ReplaceParticleColor(particleColors);
			}
		}
	}

	public void UpdateCfartingStatus()
	{
		// Needs a crafting item stored by UpdateGameItem; the sound stopped is the one recorded by
		// the last UpdateBakingItems.
		StopCraftSound();
		_craftingIngredientItem.IncrementProgress();
	}
}
