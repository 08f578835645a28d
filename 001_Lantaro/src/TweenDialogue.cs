/*
 * Pulses a dialogue selection background by growing it to 1.6 times on x and y, then shrinking it
 * back to 1, with each step taking duration (2 s in total by default). The kill handler restores
 * the stored scale, calls the finish callback and clears _fullSequence.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class TweenDialogue : AbstractTween
{
    [SerializeField] private Image backgroundSelection;

    private Vector3 _storedBackgroundSelectionScale;
    [SerializeField] private float duration = 1f;
    private float scale = 1.6f;

    protected override void StoreTweenObjectValues()
    {
        _storedBackgroundSelectionScale = backgroundSelection.transform.localScale;
    }

    public override void ForceKill()
    {
        if (_fullSequence != null && _fullSequence.IsPlaying())
        {
            _fullSequence.Kill();
        }
    }

    protected override void ResetTweenObjectValues()
    {
        backgroundSelection.transform.localScale = _storedBackgroundSelectionScale;
    }

    public override void RunTween(System.Action tweenFinishedCallback)
    {
        // Both targets use a z scale of 0, and the shrink ends at a fixed 1; only the kill handler
        // puts the stored scale back.
        Tweener growSelection = backgroundSelection.transform.DOScale(new Vector3(scale, scale, 0), duration);
        Tweener shringSelection = backgroundSelection.transform.DOScale(new Vector3(1, 1, 0), duration);

        _fullSequence = DOTween.Sequence();

        _fullSequence
            .Append(growSelection)
            .Append(shringSelection)
            .OnKill(() =>
            {
                ResetTweenObjectValues();
                tweenFinishedCallback();

                _fullSequence = null;
            });
    }
}
