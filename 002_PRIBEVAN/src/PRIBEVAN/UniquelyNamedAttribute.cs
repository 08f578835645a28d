/*
 * Property attribute storing a component type, a game-object sync flag and a uniqueness scope; its
 * constructor defaults to no sync and the Scene scope.
 */
using System;
using UnityEngine;

namespace PRIBEVAN
{
	public enum UniquelyNamedType
	{
		Scene,
		All
	}

	public class UniquelyNamedAttribute : PropertyAttribute
	{
		public Type NamedComponentType;
		public bool SynchWithGameObject;
		public UniquelyNamedType UniqueType;

		public UniquelyNamedAttribute(Type namedComponentType, bool synchWithGameObject = false, UniquelyNamedType uniqueType = UniquelyNamedType.Scene)
			: base()
		{
			this.NamedComponentType = namedComponentType;
			this.UniqueType = uniqueType;
			this.SynchWithGameObject = synchWithGameObject;
		}
	}
}
