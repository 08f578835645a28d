/*
 * Overwrites a target RectTransform's offsets, anchors and pivot with inspector-set values for
 * iPhone X layouts. It runs only when called, for instance from the component's context menu. If
 * no target is assigned, it logs an error and leaves everything unchanged.
 */
using PRIBEVAN;
using UnityEngine;

public class iPhoneXOverrideRectSize : MonoBehaviour
{
    [SerializeField]
    private RectTransform TargetRectTransform;

    [SerializeField, Space()]
    private Vector2 _offsetMin;

    [SerializeField]
    private Vector2 _offsetMax;
    
    [SerializeField]
    private Vector2 _anchorMin;
    
    [SerializeField]
    private Vector2 _anchorMax;

    [SerializeField]
    private Vector2 _pivot;


    [ContextMenu("Apply override values")]
    public void ApplyOverrideValues()
    {
        if (TargetRectTransform == null)
        {
            Log.Error("iPhoneX Override", "No TargetRectTransform is set, unable to override values for iPhoneX", this);
            return;
        }

        TargetRectTransform.offsetMin = _offsetMin;
        TargetRectTransform.offsetMax = _offsetMax;
        TargetRectTransform.anchorMin = _anchorMin;
        TargetRectTransform.anchorMax = _anchorMax;
        TargetRectTransform.pivot = _pivot;
    }
}
