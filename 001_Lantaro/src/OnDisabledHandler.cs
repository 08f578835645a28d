/*
 * Raises eventOnDisable each time this component is disabled or its object is deactivated.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class OnDisabledHandler : MonoBehaviour {

	public UnityEvent eventOnDisable;

	private void OnDisable()
	{
		eventOnDisable.Invoke();
	}
}
