/*
 * Declares a selectable item with settable selected and preSelected flags and a read-only
 * transform.
 */
using UnityEngine;
using DG.Tweening;

namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    { 
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }
}
