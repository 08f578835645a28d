/*
 * Editor context menu actions that set the object's local scale to full size or to 90 percent.
 */
using UnityEngine;

public class TestScale : MonoBehaviour
{


    [ContextMenu("FullSize")]
    public void FullSize()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    [ContextMenu("SmallSize")]
    public void SmallSize()
    {
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }
}
