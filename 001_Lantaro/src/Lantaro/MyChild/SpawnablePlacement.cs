/*
 * A named slot in the scene that holds at most one spawned item prefab and keeps track of it
 * through SpawnService. On game load, it asks SpawnService for an item reserved under its name and
 * spawns that item's prefab. On destroy, while it still holds a spawned object, it stores the
 * item's name back. CanSpawnItem filters by type with an allow list, or a deny list when inverted,
 * and refuses once the slot is occupied. Spawning links the new instance to its ItemDisplay and,
 * for pick-ups, to ActivityPickUp.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Lantaro.MyChild.Model;
using SRF;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class SpawnablePlacement : ManagedBehaviour, INamed
	{
		[SerializeField]
		[Tooltip("If true, will only spawn items not listed")]
		private bool invertSpawnableTypes;

		[SerializeField]
		private List<ItemType> spawnableTypes;

		[HideInInspector]
		public string navigation;

		[UniquelyNamed(typeof(SpawnablePlacement))]
		[SerializeField]
		protected string _name;

		private GameObject _spawnedGameObject;

		private GameItem _spawnedGameItem;

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				throw new System.InvalidOperationException("Cant rename SpawnablePlacement name through code");
			}
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
			Game.RegisterByName(this);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			CheckForReservedItemToSpawn();
		}

		private void CheckForReservedItemToSpawn()
		{
			string reservedItemForSpawnablePlacement = Singleton<SpawnService>.Instance.GetReservedItemForSpawnablePlacement(_name);
			// A null reply means nothing is reserved for this slot, and nothing is spawned.
			if (reservedItemForSpawnablePlacement != null)
			{
				GameItem gameRule = GameRules<MyChildRules>.Get<GameItem>(reservedItemForSpawnablePlacement);
				SpawnItemAndFixReferences(SpawnGameItemUtility.GetPrefabPathFromItemType(gameRule.ItemType), gameRule);
			}
		}

		public bool HasSpawnedItem()
		{
			return _spawnedGameObject != null;
		}

		/// <summary>
		/// Example: with invertSpawnableTypes on and spawnableTypes holding only Food, a Food item
		/// is refused and a Drawing is allowed, provided the slot is empty.
		/// </summary>
		public bool CanSpawnItem(ItemType type)
		{
			if (HasSpawnedItem())
			{
				return false;
			}
			if (invertSpawnableTypes)
			{
				return !spawnableTypes.Contains(type);
			}
			return spawnableTypes.Contains(type);
		}

		public void SpawnItemAndFixReferences(string prefabPath, GameItem gameItem)
		{
			// The item is stored even if the prefab fails to load; HasSpawnedItem still reports
			// false because the object stays null.
			_spawnedGameItem = gameItem;
			Object prefab = Resources.Load(prefabPath);
			// The instance is parented to this placement's RectTransform without keeping its world
			// position.
			_spawnedGameObject = ((prefab != null) ? (Object.Instantiate(prefab, base.RectTransform, false) as GameObject) : null);
			if (_spawnedGameObject == null)
			{
				Log.Error("SPAWN", $"Unable to spawn item {gameItem.Name} with prefab path {prefabPath} to spawnable placement {_name}");
			}
			else
			{
				HookUpItemDisplay();
				HookUpIfItemIsPickup();
			}
		}

		private void HookUpItemDisplay()
		{
			// Inactive children are searched too, so a display on a hidden child is still linked.
			ItemDisplay componentInChildren = _spawnedGameObject.GetComponentInChildren<ItemDisplay>(true);
			if (componentInChildren != null)
			{
				componentInChildren.GameItem = _spawnedGameItem;
			}
		}

		private void HookUpIfItemIsPickup()
		{
			if (_spawnedGameItem.ItemType == ItemType.PickUpItem)
			{
				ActivityPickUp componentInChildren = _spawnedGameObject.GetComponentInChildren<ActivityPickUp>(true);
				if (componentInChildren != null)
				{
					componentInChildren.UpdatePickUp(_spawnedGameItem);
				}
			}
		}

		public bool HasSpawnedGameItem(string itemName)
		{
			// A destroyed spawned object compares equal to null under Unity's equality, so the
			// stale item reference is cleared here.
			if (!HasSpawnedItem())
			{
				_spawnedGameItem = null;
			}
			if (_spawnedGameItem != null)
			{
				return _spawnedGameItem.Name == itemName;
			}
			return false;
		}

		public void Despawn()
		{
			SRFTransformExtensions.DestroyChildren(base.transform);
			_spawnedGameItem = null;
			_spawnedGameObject = null;
		}

		private void OnDestroy()
		{
			// Only an occupied slot writes its item back to SpawnService, keyed by this
			// placement's name.
			if (HasSpawnedItem())
			{
				Singleton<SpawnService>.Instance.StoreSpawnablePlacementItem(_name, _spawnedGameItem.Name);
			}
		}
	}
}
