/*
 * Limits a UI element to pointer hits that also fall inside its 2D collider, so the rest of its
 * rectangle lets pointer events through.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    Collider2D myCollider;
    RectTransform rectTransform;

	private void Awake()
	{
		myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
	}
	
    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        var worldPos = Vector3.zero;
        // A point that cannot be projected onto the rectangle's plane is rejected before the
        // collider is tested.
        bool isValid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPos);
        if (isValid)
        {
            isValid = myCollider.OverlapPoint(worldPos);
        }
        return isValid;
    }
}
