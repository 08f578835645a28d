/*
 * On each left mouse press, stores the event system's current selection when the pointer is over
 * UI and otherwise clears the stored object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneDebugger : MonoBehaviour
{
    [SerializeField] private Transform _rayHit;
    [SerializeField] private GameObject _lastSelectedObject;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                _lastSelectedObject = EventSystem.current.currentSelectedGameObject;
            }
            else
            {
                _lastSelectedObject = null;
            }
        }

        if (_lastSelectedObject != null)
        {
        }
    }
}
