/*
 * Internal paging contract: change or read the current page, toggle lerping, and start screen
 * changes.
 */
using UnityEngine;
using DG.Tweening;


namespace UnityEngine.UI.Extensions
{
    internal interface IScrollSnap
    {
        void ChangePage(int page);

        void SetLerp(bool value);

        int CurrentPage();

        void StartScreenChange();
    }
}
