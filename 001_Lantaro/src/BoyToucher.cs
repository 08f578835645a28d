/*
 * Turns pointer events on one body-part hit area into BodyMessage broadcasts tagged with the
 * serialized bodyPart. A click or drag start is sent only when this object is the raycast hit, the
 * Live2D manager exists, a Live2DRepositioner is found and the grandparent has a CanvasGroup. A
 * drag start also needs that group's alpha to be at least 0.95.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild;

public class BoyToucher : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public BodyPart bodyPart;

	public void OnPointerClick(PointerEventData data)
	{
		if (data.pointerCurrentRaycast.gameObject == gameObject)
		{
			if (LAppLive2DManager.Instance != null)
			{
				var repositioner = Game.Find<Live2DRepositioner>();
				if (repositioner != null)
				{
					var canvasGroup = transform.parent.parent.gameObject.GetComponent<CanvasGroup>();
					if (canvasGroup != null)
					{
						Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.Click);
					}
				}
			}
		}
	}

	/// <summary>
	/// Left empty, but Unity only delivers begin and end drag events to objects that implement
	/// IDragHandler.
	/// </summary>
	public void OnDrag(PointerEventData data) { }

	public void OnBeginDrag(PointerEventData data)
	{
		if (data.pointerCurrentRaycast.gameObject == gameObject)
		{
			if (LAppLive2DManager.Instance != null)
			{
				var repositioner = Game.Find<Live2DRepositioner>();
				if (repositioner != null)
				{
					var canvasGroup = transform.parent.parent.gameObject.GetComponent<CanvasGroup>();
					if (canvasGroup != null && canvasGroup.alpha >= 0.95f)
					{
						Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.StartDrag);
					}
				}
			}
		}
	}

	public void OnEndDrag(PointerEventData data)
	{
		Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.EndDrag);
	}
}
