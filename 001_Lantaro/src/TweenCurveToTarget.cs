/*
 * Moves an object along a curved path to an end target while scaling it, and can fade the end
 * target's CanvasGroup in before the move and out after it. PrepareTween resolves the CanvasGroup
 * and snapshots scale, position, alpha and active state. RunTween builds the sequence, and its
 * kill handler restores those snapshots and then calls the finish callback. RunTween does not call
 * PrepareTween itself, so the stored values come from an earlier call.
 */
using DG.Tweening;
using UnityEngine;
using Audio;

public class TweenCurveToTarget : AbstractTween
{
    [Audio.AudioEvent]
    [SerializeField]
    private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

    /// <summary>
    /// PrepareTween switches this off when endTarget has no CanvasGroup, so the fade branch never
    /// runs without one.
    /// </summary>
    public bool fadeInTargetBeforeAndAfter;

    [SerializeField] public Transform movingObject;

    [SerializeField] public Transform curveTowards;

    [SerializeField] public Transform endTarget;

    private CanvasGroup _endTargetCanvasGroup;

    public bool overrideEasing;
    public Ease easing;

    public float duration = 2f;
    public Vector3 endScale = Vector3.one;

    private Vector3 _startScale;
    private Vector3 _movingObjectPos;
    private float _canvasStartFade;
    private bool _movingObjectActive;
    private GameObject _nullObject;
    
    public override void PrepareTween()
    {
        if (fadeInTargetBeforeAndAfter)
        {
            _endTargetCanvasGroup = endTarget.GetComponent<CanvasGroup>();
            if (_endTargetCanvasGroup == null)
            {
                fadeInTargetBeforeAndAfter = false;
            }
        }

        StoreTweenObjectValues();
    }

    protected override void StoreTweenObjectValues()
    {
        if (movingObject == null)
        {
            PRIBEVAN.Log.Error("Tween", $"Unable to prepare TweenCurveToTarget {name} since Moving Object is null");
            return;
        }

        _startScale = movingObject.localScale;
        _movingObjectPos = movingObject.position;

        if (_endTargetCanvasGroup != null)
        {
            _canvasStartFade = _endTargetCanvasGroup.alpha;
        }

        _movingObjectActive = movingObject.gameObject.activeSelf;
    }

    protected override void ResetTweenObjectValues()
    {
        movingObject.localScale = _startScale;
        movingObject.position = _movingObjectPos;

        if (_endTargetCanvasGroup != null)
        {
            _endTargetCanvasGroup.alpha = _canvasStartFade;
        }

        // The active flag is restored because the fade branch deactivates the object when its
        // scale tween completes.
        movingObject.gameObject.SetActive(_movingObjectActive);
    } 

    public override void RunTween(System.Action tweenFinishedCallback)
    {
        if (movingObject == null)
        {
            PRIBEVAN.Log.Error("Tween", $"Unable to Run TweenCurveToTarget {name} since Moving Object is null");
            tweenFinishedCallback();
            return;
        }

        if (endTarget == null)
        {
            PRIBEVAN.Log.Error("Tween", $"Unable to Run TweenCurveToTarget {name} since End Target is null");
            tweenFinishedCallback();
            return;
        }

        Tweener scaleTween = movingObject.DOScale(endScale, duration);

        // With curveTowards, the path passes through it before reaching endTarget and CatmullRom
        // bends the curve. Without it, the path has a single waypoint, endTarget.
        var points = new System.Collections.Generic.List<Vector3>();
        if (curveTowards != null)
        {
            points.Add(curveTowards.position);
        }
        points.Add(endTarget.position);

        Tweener positionTween = movingObject.DOPath(points.ToArray(), duration, PathType.CatmullRom, PathMode.Sidescroller2D);

            Audio.AudioManager.Controller.PlayAudioEvent(_audioEventOnStart);    
        _fullSequence = DOTween.Sequence();

        if (overrideEasing)
        {
            // The ease applies to the whole sequence timeline, shaping fade, move and scale
            // together rather than each tween separately.
            _fullSequence.SetEase(easing);
        }

        if (fadeInTargetBeforeAndAfter)
        {
            scaleTween = scaleTween.OnComplete(() => movingObject.gameObject.SetActive(false));
            // The end target starts invisible so that the first half second can fade it in.
            _endTargetCanvasGroup.alpha = 0f;
            var fadeInTarget = _endTargetCanvasGroup.DOFade(1f, 0.50f);
            var fadeOutTarget = _endTargetCanvasGroup.DOFade(0f, 0.50f);

            // The timeline is a 0.5 s fade in, then move and scale together for duration, then a
            // 0.5 s fade out, which is 3 s with the default duration of 2. The object is hidden
            // when scaling ends, just before the fade out.
            _fullSequence
                .Append(fadeInTarget)
                .Append(positionTween)
                .Join(scaleTween)
                .Append(fadeOutTarget);
        }
        else
        {
            _fullSequence
                .Append(positionTween)
                .Join(scaleTween);
        }

        _fullSequence.OnKill(() =>
        {
            ResetTweenObjectValues();
            tweenFinishedCallback();
        });
    }
}
