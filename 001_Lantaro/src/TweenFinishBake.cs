/*
 * Sends a finished bake to a button in two phases of Duration each, 4 s in total at the default of
 * 2. It halves toward its world scale while moving to animationTargetMiddle, then shrinks to zero
 * while moving to animationTargetButton. A start sound plays when the sequence is built, and
 * killing it restores position and scale, calls the finish callback and clears _fullSequence.
 */
using DG.Tweening;
using UnityEngine;
using Audio;

public class TweenFinishBake : AbstractTween
{

    [Audio.AudioEvent]
    [SerializeField]
    private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

    [SerializeField] public Transform bakeTarget;

    [SerializeField] public Transform animationTargetMiddle;
    [SerializeField] public Transform animationTargetButton;

    public float Duration = 2f;

    private Vector3 _storedBakeTargetPos;
    private Vector3 _storedBakeTargetScale;

    protected override void StoreTweenObjectValues()
    {
        _storedBakeTargetPos = bakeTarget.position;
        _storedBakeTargetScale = bakeTarget.localScale;
    }

    protected override void ResetTweenObjectValues()
    {
        bakeTarget.position = _storedBakeTargetPos;
        bakeTarget.localScale = _storedBakeTargetScale;
    }

    /// <summary>
    /// The middle and button targets here are serialized fields, not scene lookups, and no null
    /// check runs before they are used.
    /// </summary>
    public override void RunTween(System.Action tweenFinishedCallback)
    {
        // Make smaller
        Tweener shrinkStart = bakeTarget.DOScale(bakeTarget.transform.lossyScale / 2, Duration);

        Tweener moveToMiddle = bakeTarget.DOMove(animationTargetMiddle.position, Duration);
        Tweener shrinkMiddle = bakeTarget.DOScale(Vector3.zero, Duration);

        Tweener moveToButton = bakeTarget.DOMove(animationTargetButton.position, Duration);

        Audio.AudioManager.Controller.PlayAudioEvent(_audioEventOnStart);
        _fullSequence = DOTween.Sequence();


        _fullSequence
            .Append(shrinkStart)
            .Join(moveToMiddle)
            .Append(shrinkMiddle)
            .Join(moveToButton)
            .OnKill(() =>
            {
                ResetTweenObjectValues();
                tweenFinishedCallback();

                _fullSequence = null;
            });
    }
}
