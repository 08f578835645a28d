/*
 * Animates a three-slot row one step to the left. The left item slides out past the left slot, the
 * middle item moves to the left slot taking the left item's size, the right item moves to the
 * middle taking the middle's size, and a utility item showing the item at itemOffset enters from
 * beyond the right slot. All six tweens run in one sequence; when it is killed every stored
 * position and size is restored, the middle image is shown again and the finish callback runs.
 */
using DG.Tweening;
using DG.Tweening.Core;
using Lantaro.MyChild.Inventory;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TweenTripleDisplayNext : AbstractTween {

    #region Variables

    /// <summary>
    /// Tween for the other direction; it is stopped before this one starts so two runs do not move
    /// the same items.
    /// </summary>
    public TweenTripleDisplayNext oppositeDirectionTween;

    public Lantaro.MyChild.Inventory.ItemInventoryDisplay inventoryDisplay;

    public float duration;

    public int itemOffset;

    public RectTransform placeholderLeft;
    public RectTransform placeholderMiddle;
    public RectTransform placeholderRight;

    public RectTransform leftItem;
    public RectTransform middleItem;
    public RectTransform rightItem;
    public RectTransform utilityItem;

    public Image middleImage;

    /// <summary>
    /// Start values captured by PrepareTween at the beginning of each run and written back when the
    /// sequence is killed.
    /// </summary>
    private Vector3 _storedLeftItemPos;
    private Vector3 _storedMiddleItemPos;
    private Vector3 _storedRightItemPos;
    private Vector3 _storedUtilityItemPos;
    private Vector2 _storedMiddleItemSize;

    private Vector2 _storedRightItemSize;

    protected override void OnAwake() {
        base.OnAwake();
    }
    #endregion

    #region ITween interface

    protected override void StoreTweenObjectValues() {
        _storedLeftItemPos = leftItem.transform.position;
        _storedMiddleItemPos = middleItem.transform.position;
        _storedRightItemPos = rightItem.transform.position;
        _storedUtilityItemPos = utilityItem.transform.position;

        _storedMiddleItemSize = middleItem.sizeDelta;
        _storedRightItemSize = rightItem.sizeDelta;
    }
    public override void PrepareTween () {
        StoreTweenObjectValues();
    }
#endregion
    protected override void ResetTweenObjectValues() {
        leftItem.transform.position = _storedLeftItemPos;
        middleItem.transform.position = _storedMiddleItemPos;
        rightItem.transform.position = _storedRightItemPos;
        utilityItem.transform.position = _storedUtilityItemPos;

        middleItem.sizeDelta = _storedMiddleItemSize;
        rightItem.sizeDelta = _storedRightItemSize;
    }

    public override void RunTween(System.Action tweenFinishedCallback) {
        // Stops any run of this tween and of the opposite one before PrepareTween stores the start
        // values.
        ForceKill();


        if(oppositeDirectionTween != null) {
            oppositeDirectionTween.ForceKill();
        }
        PrepareTween();
        // Left -> hide
        Tweener leftTween = leftItem.DOMove(new Vector3(placeholderLeft.transform.position.x + (placeholderLeft.transform.position.x - placeholderMiddle.transform.position.x), placeholderLeft.transform.position.y, placeholderLeft.transform.position.z), duration)
            .SetEase(Ease.InOutSine);
        
        // Middle -> Left
        Tweener middleLeftTween = middleItem.DOMove(placeholderLeft.transform.position, duration)
            .SetEase(Ease.InOutSine);
        // The end size is read now: a middle item 200 wide beside a left item 120 wide shrinks to
        // 120.
        Tweener middleSizeLT = DOTween.To(() => middleItem.sizeDelta, x => middleItem.sizeDelta = x, leftItem.sizeDelta, duration).SetEase(Ease.InOutSine);

        // The middle image stays hidden during the move and is re-enabled by the kill handler.
        if(middleImage != null) {
            middleImage.enabled = false;
        }

        // Right -> Middle
        Tweener rightMTween = rightItem.DOMove(placeholderMiddle.transform.position, duration)
            .SetEase(Ease.InOutSine);
        // Reads the middle size before any tween runs, so the right item grows to the middle's
        // original size.
        Tweener rightSizeMT = DOTween.To(() => rightItem.sizeDelta, x => rightItem.sizeDelta = x, middleItem.sizeDelta, duration).SetEase(Ease.InOutSine);

        // Utility -> Right
        Vector3 targetPos = new Vector3(placeholderRight.transform.position.x - (placeholderMiddle.transform.position.x - placeholderRight.transform.position.x), placeholderRight.transform.position.y, placeholderRight.transform.position.z);
        // Starts one slot spacing beyond the right slot: with middle at x 300 and right at 500, it
        // starts at 700, and the relative move of 300 minus 500 ends it at 500.
        utilityItem.position = targetPos;
        ItemDisplay utilItemDisplay = utilityItem.GetComponentInChildren<ItemDisplay>();
        if(utilItemDisplay == null) {
            PRIBEVAN.Log.Error("Tween", "Unable to get ItemDisplay for utility item " + utilityItem, this);
            // Returns before the sequence is built, so the finish callback is not called on this
            // path.
            return;
        }
        // Fills the entering item with the inventory item at itemOffset before it moves in.
        utilItemDisplay.GameItem = inventoryDisplay.GetItemAtIndexOffset (itemOffset);
        Tweener utilityT = utilityItem.DOMoveX(placeholderMiddle.transform.position.x - placeholderRight.transform.position.x, duration)
            .SetEase(Ease.InOutSine).SetRelative(true);

        // Append followed by Joins starts all six tweens together, each lasting duration.
        _fullSequence = DOTween.Sequence()
            .Append(rightMTween)
            .Join(rightSizeMT)
            .Join(middleLeftTween)
            .Join(middleSizeLT)
            .Join(leftTween)
            .Join(utilityT)
            .OnKill(() => {
                
                ResetTweenObjectValues();
                if(middleImage != null) {
                    middleImage.enabled = true;
                }
                tweenFinishedCallback();
                // Cleared so ResetTween finds no sequence once this run has ended.
                _fullSequence = null;
            });
    }

    public override void ResetTween() {
        base.ResetTween();
        // Completing a playing sequence jumps every tween to its end; with DOTween's default
        // auto-kill that kill runs the reset and the callback.
        if(_fullSequence != null && _fullSequence.IsPlaying()) {
            _fullSequence.Complete ();
        }
    }
}
