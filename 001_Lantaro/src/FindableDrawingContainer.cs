using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;

// Displays a found drawing up close on screen
public class FindableDrawingContainer : ManagedBehaviour
{
    public RectTransform UpCloseContainer;

    protected override void OnAwake()
    {
        base.OnAwake();

        // Have to move the container up the transform as the activity canvas has been disabled
        UpCloseContainer.SetParent(transform.parent.parent.parent);

        // Useful hack to force set the value of z so the dialogue is not half behind the background / Canvas
        UpCloseContainer.localPosition = new Vector3(0, 0, UpCloseContainer.localPosition.z);

        RectTransform r = UpCloseContainer.GetComponent<RectTransform>();
        // Stretches across the parent with 275 units of inset on the left and right and 1150 on
        // the top and bottom.
        r.anchorMin = new Vector2(0, 0);
        r.anchorMax = new Vector2(1, 1);
        r.pivot = new Vector2(0.5f, 0.5f);
        r.offsetMin = new Vector2(275, 1150);
        r.offsetMax = new Vector2(-275, -1150);
    }

    public void DestroySelf()
    {
        // The container was reparented in OnAwake, so destroying this object does not take it
        // along; it has to be destroyed separately.
        Destroy(gameObject);
        Destroy(UpCloseContainer.gameObject);
    }
}
