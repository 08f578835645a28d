/*
 * Groups spawnable placements under one navigation value and lists them for spawning. GetChildren
 * searches the whole hierarchy, including inactive objects, then keeps the placements whose own
 * GameObject is active. It copies the container's navigation onto each one and, for a type query,
 * keeps only those that CanSpawnItem accepts.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;

public class SpawnItemContainer : ManagedBehaviour
{
	[SerializeField]
	[Navigation(typeof(Navigation), false)]
	private string _navigation;

	public string Navigation
	{
		get
		{
			return _navigation;
		}
		private set
		{
			_navigation = value;
		}
	}

	protected override void OnRegister()
	{
		base.OnRegister();
		Game.Register(this);
	}

	public List<SpawnablePlacement> GetChildrenWithItemType(ItemType itemType)
	{
		// Occupied placements are left out, since CanSpawnItem refuses them.
		return GetChildren(specificType: true, itemType);
	}

	public List<SpawnablePlacement> GetAllChildren()
	{
		return GetChildren();
	}

	private List<SpawnablePlacement> GetChildren(bool specificType = false, ItemType itemType = ItemType.Unspecified)
	{
		SpawnablePlacement[] componentsInChildren = base.GetComponentsInChildren<SpawnablePlacement>(true);
		List<SpawnablePlacement> list = new List<SpawnablePlacement>(componentsInChildren.Length);
		SpawnablePlacement[] array = componentsInChildren;
		foreach (SpawnablePlacement spawnablePlacement in array)
		{
			// activeSelf checks only the placement's own flag, not whether its parents are active.
			if (spawnablePlacement.GameObject.activeSelf)
			{
				// Navigation is set on every active placement, including ones the type filter then
				// leaves out.
				spawnablePlacement.navigation = _navigation;
				if (!specificType || spawnablePlacement.CanSpawnItem(itemType))
				{
					list.Add(spawnablePlacement);
				}
			}
		}
		return list;
	}
}
