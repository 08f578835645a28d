/*
 * A concrete, serializable UnityEvent whose listeners receive the changed GameProperty.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
	[Serializable] public class PropertyChangedEvent : UnityEvent<GameProperty>{}
}
