/*
 * Animates a day change: the evening and then the morning image pairs fade in while the sun-moon
 * parent rotates back to zero. RunTween builds a fresh DOTween sequence on every call. It attaches
 * a kill handler that restores the stored rotation, makes the evening and morning images
 * transparent, then invokes the finish callback. PrepareTween has to run first, so that the
 * rotation restored on kill is the one captured beforehand.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenDay2DayGraphics : AbstractTween
{
    public Image NightBackground;
    public Image EveningBackground;
    public Image MorningBackground;
    public Image NightForeground;
    public Image EveningForeground;
    public Image MorningForeground;

    public RectTransform SunMoonParent;
    public RectTransform SunParent;
    public RectTransform MoonParent;

    public Ease easing;

    public float Duration = 2.0f;

    private Sequence _backgroundSequence;
    private Sequence _sunMoonSequence;

    private Quaternion _sunMoonRotation;

    protected override void StoreTweenObjectValues()
    {
        _sunMoonRotation = SunMoonParent.rotation;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
    }

    public override void ForceKill()
    {
        // The sequence is killed only while it is playing. A stopped or null sequence is left
        // alone, so its kill handler does not run from here.
        if (_fullSequence != null && _fullSequence.IsPlaying())
        {
            _fullSequence.Kill();
        }
    }

    protected override void ResetTweenObjectValues()
    {
        SunMoonParent.rotation = _sunMoonRotation;
        // Transparent white hides the overlays, and the later DOColor to white fades them back to
        // full.
        EveningBackground.color = new Color(1, 1, 1, 0f);
        MorningBackground.color = new Color(1, 1, 1, 0f);
        EveningForeground.color = new Color(1, 1, 1, 0f);
        MorningForeground.color = new Color(1, 1, 1, 0f);
    }

    private void CreateSequence()
    {
        _fullSequence = DOTween.Sequence();
        _backgroundSequence = DOTween.Sequence();
        var twEvening = EveningBackground.DOColor(Color.white, Duration / 2.0f);
        var twMorning = MorningBackground.DOColor(Color.white, Duration / 2.0f);
        var twEveningForeground = EveningForeground.DOColor(Color.white, Duration / 2.0f);
        var twMorningForeground = MorningForeground.DOColor(Color.white, Duration / 2.0f);
        _sunMoonSequence = DOTween.Sequence();
        var twSunMoon = SunMoonParent.DORotate(new Vector3(0, 0, 0), Duration).SetEase(easing);
        _sunMoonSequence.Append(twSunMoon);
        // Each fade lasts Duration/2. With Duration 2, the evening pair fades over 1s and the
        // morning pair over the next 1s, matching the 2s rotation joined alongside.
        _backgroundSequence.SetEase(easing).Append(twEvening).Join(twEveningForeground).Append(twMorning).Join(twMorningForeground);
        _fullSequence.Append(_backgroundSequence).Join(_sunMoonSequence);
    }

    public override void RunTween(System.Action tweenFinishedCallback)
    {
        CreateSequence();
        _fullSequence.OnKill(() => { ResetTweenObjectValues(); tweenFinishedCallback(); });
    }
}
