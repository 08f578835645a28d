/*
 * Drives a UI clock that shows the current part of the day as an icon and as a row of slot images,
 * and animates changes with DOTween. After the game loads, it subscribes to GameTimeService's
 * time-changed event and to the "Utility/OutOfTimeWarning" game event, then snaps the graphics to
 * the current state. OnDayTimeChanged compares the cached day, major period and minor period with
 * the service, calls at most one handler, and then re-caches all three. Each animating handler
 * finishes any running _tweenSequence before it builds a new one, so only one sequence is live at
 * a time.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Clock : ManagedBehaviour
{
    #region Images

    /// <summary>
    /// Resting period icon. Its sprite is set directly in UpdateSprites and again in the OnComplete
    /// of a major-period change.
    /// </summary>
    public Image PeriodIconImage;

    /// <summary>
    /// Overlay that fades in with the new icon during a major-period change. It is disabled again
    /// when that sequence completes.
    /// </summary>
    public Image PeriodIconImageTween;

    /// <summary>
    /// Needs at least four entries, in the order Morning, Noon, Afternoon, then one shared by
    /// Evening, EveningOvertime and Night. A shorter array makes every lookup return null.
    /// </summary>
    public Sprite[] PeriodIconSprites;

    /// <summary>
    /// Glow overlays for each slot; only indices 0 and 1 are animated here. Each tween builder sets
    /// the sprite to WhiteGlow or RedGlow as soon as it is called, not when the tween plays.
    /// </summary>
    public Image[] TimeUnitImages_Glows;

    public Sprite WhiteGlow;

    public Sprite RedGlow;

    /// <summary>
    /// Only the first NumMinorPeriods entries are enabled, via
    /// SetTimeUnitImagesEnabledStateInMajorPeriod.
    /// </summary>
    public Image[] TimeUnitImages_Unused;

    public Sprite[] TimeUnitSprites_Unused;

    public Image[] TimeUnitImages_Used;

    public Sprite[] TimeUnitSprites_Used;

    #endregion // Images

    [Audio.AudioEvent]
    public string TimeSpendAudio = "SFX/LookAtPhoto";

    [Audio.AudioEvent]
    public string TimeWarningAudio = "SFX/RoomDeny";

    /// <summary>
    /// Cached copies of the service's values. OnDayTimeChanged compares against them to find out
    /// what changed.
    /// </summary>
    private int _currentMinorPeriod = 1;

    private TimeOfDayPeriod _currentMajorPeriod = TimeOfDayPeriod.Morning;

    private int _currentDay = 1;

    /// <summary>
    /// The single shared sequence. Every animating handler replaces it, and OnMajorPeriodChanged
    /// attaches an OnComplete to it.
    /// </summary>
    private Sequence _tweenSequence = null;

    #region Lifecycle

    protected override void OnStart()
    {
        base.OnStart();

        _tweenSequence = DOTween.Sequence();

        // Keeps this first sequence valid after it finishes, so later IsPlaying and Complete calls
        // on it act on a live tween.
        _tweenSequence.SetAutoKill(false);
    }

    // Subscribe to date/time changes from Singleton<GameTimeService>
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(OnDayTimeChanged);

        GameEventService.AddListener("Utility/OutOfTimeWarning", OutOfTimeTriggered);

        // Brings cache, slot visibility and sprites up to date without animation.
        ForceUpdate();
    }

    public void ForceUpdate()
    {
        // Caching comes first because UpdateSprites picks sprites from _currentMajorPeriod.
        UpdateCurrentPeriodValues();
        UpdateGraphicsForMajorPeriod();
        UpdateSprites();
    }

    private void UpdateCurrentPeriodValues()
    {
        _currentMinorPeriod = Singleton<GameTimeService>.Instance.MinorPeriod;
        _currentMajorPeriod = Singleton<GameTimeService>.Instance.GetMajorTimePeriod().MajorPeriod;
        _currentDay = Singleton<GameTimeService>.Instance.Day;
    }

    private void UpdateGraphicsForMajorPeriod()
    {
        SetTimeUnitImagesEnabledStateInMajorPeriod(TimeUnitImages_Unused);
        SetTimeUnitImagesEnabledStateInMajorPeriod(TimeUnitImages_Used);
    }

    private void SetTimeUnitImagesEnabledStateInMajorPeriod(Image[] images)
    {
        var majorTimePeriod = Singleton<GameTimeService>.Instance.GetMajorTimePeriod();
        var numMinorPeriods = majorTimePeriod.NumMinorPeriods;

        for (int i = 0; i < images.Length; ++i)
        {
            // For example, with NumMinorPeriods of 2 and three images, indices 0 and 1 are enabled
            // and index 2 is disabled.
            images[i].enabled = (i < numMinorPeriods);
        }
    }
    #endregion // Lifecycle

    #region Event Callbacks

    protected void OnDayTimeChanged()
    {
        // A day change takes precedence, so a rollover goes to OnDaychanged even when the major
        // and minor periods also differ.
        if(_currentDay != Singleton<GameTimeService>.Instance.Day)
        {
            OnDaychanged();
        }
        else
        {
            if (_currentMajorPeriod != Singleton<GameTimeService>.Instance.GetMajorTimePeriod().MajorPeriod)
            {
                OnMajorPeriodChanged();
            }
            else
            {
                if (_currentMinorPeriod != Singleton<GameTimeService>.Instance.MinorPeriod)
                {
                    OnMinorPeriodChanged();
                }
            }
        }
        // Re-caches after the handler has compared against the old values.
        UpdateCurrentPeriodValues();
    }

    public void OutOfTimeTriggered()
    {
        #region Check Tween Playing State
        // A sequence that is still playing is forced to its end state before the warning starts
        // in a new sequence.
        if (_tweenSequence.IsPlaying())
        {
            // Passing true also fires the old sequence's callbacks, so a pending OnComplete from a
            // major-period change still swaps the icon and hides the overlay.
            _tweenSequence.Complete(true);
        }

        _tweenSequence = DOTween.Sequence();
        #endregion

        // Evening periods warn on slot 0 only. Day periods warn on slots 0 and 1 at the same
        // moment, because both tweens start at time 0.
        switch (_currentMajorPeriod)
        {
            case (TimeOfDayPeriod.Evening):
            case (TimeOfDayPeriod.EveningOvertime):
                _tweenSequence.Append(CreateTweenWarningEmptyPeriodAtIndex(0));
                break;
            case (TimeOfDayPeriod.Morning):
            case (TimeOfDayPeriod.Noon):
            case (TimeOfDayPeriod.Afternoon):
                _tweenSequence.Append(CreateTweenWarningEmptyPeriodAtIndex(0));
                // Being played NON-sequentially
                _tweenSequence.Insert(0, CreateTweenWarningEmptyPeriodAtIndex(1));
                break;
            default:
                // Any other period, Night included, only logs, and the new sequence stays empty.
                Log.Warn("Clock", $"Unhandled major period {_currentMajorPeriod}");
                return;
        }
    }

    [ContextMenu("MinorPeriodChange")]
    public void OnMinorPeriodChanged()
    {
        var previousMinorPeriod = _currentMinorPeriod;
        // Only checked against zero below.
        var minorPeriodDifferenceInv = Singleton<GameTimeService>.Instance.MinorPeriod - _currentMinorPeriod;
        var numMinorPeriods = Singleton<GameTimeService>.Instance.GetMajorTimePeriod().NumMinorPeriods;
        
        _currentMinorPeriod = Singleton<GameTimeService>.Instance.MinorPeriod;

        // The cache is already updated, so a skipped change still refreshes it. With
        // NumMinorPeriods of 2, only the new values 2 and 3 animate; 1 or less marks the start of
        // a period.
        if (minorPeriodDifferenceInv == 0 || _currentMinorPeriod <= 1 || _currentMinorPeriod > numMinorPeriods + 1)
        {
            return;
        }

        #region Check Tween Playing State
        if (_tweenSequence.IsPlaying())
        {
            _tweenSequence.Complete(true);
        }

        _tweenSequence = DOTween.Sequence();
        #endregion

        // Evening periods show a single slot, so reaching minor period 2 uses up slot 0.
        if (_currentMajorPeriod == TimeOfDayPeriod.Evening || _currentMajorPeriod == TimeOfDayPeriod.EveningOvertime)
        {
            switch (_currentMinorPeriod)
            {
                case (2):
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                    break;
            }
        }
        else
        {
            switch (_currentMinorPeriod)
            {
                // In day periods, slot 1 is used up at minor period 2 and slot 0 at minor period
                // 3.
                case (2):
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(1));
                    break;
                case (3):
                    
                    // A jump straight from 1 to 3 uses up both slots together. Coming from 2, only
                    // slot 0 is left.
                    if (previousMinorPeriod == 1)
                    {
                        _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                        // Again Being played NON-sequentially
                        _tweenSequence.Insert(0, CreateTweenConsumeMinorPeriodAtIndex(1));
                    }
                    else
                    {
                        _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                    }


                    break;
            }
        }
    }

    private void PlayAudioTimeUnitSpent()
    {
        Audio.AudioManager.Controller.PlayAudioEvent(TimeSpendAudio, true);
    }

    private void PlayAudioTimeUnitEmpty()
    {
        Audio.AudioManager.Controller.PlayAudioEvent(TimeWarningAudio, true);
    }
    #endregion // Event Callbacks

    #region Tweens

    /// <summary>
    /// Returns about one second of animation. At time 0 the spend sound plays, and the glow fades
    /// in and grows to 1.5 scale over 0.5s. At 0.5s the unused slot image is hidden instantly,
    /// while the glow fades out and shrinks back to 1 over 0.5s.
    /// </summary>
    private Tween CreateTweenConsumeMinorPeriodAtIndex(int index)
    {
        // sequence for tweening
        Sequence seq = DOTween.Sequence();

        Image glowingBall = TimeUnitImages_Glows[index];
        glowingBall.sprite = WhiteGlow;

        Image normalBall = TimeUnitImages_Unused[index];

        Tweener glowAppear = glowingBall.DOFade(1.0f, 0.5f);
        Tweener glowScaleUp = glowingBall.rectTransform.DOScale(1.5f, 0.5f);

        // A zero-duration fade, so the slot image vanishes exactly at the midpoint.
        Tweener normalScaleInvisible = normalBall.DOFade(0, 0);
        Tweener glowScaleDown = glowingBall.DOFade(0f, 0.5f);
        Tweener glowDissapear = glowingBall.rectTransform.DOScale(1.0f, 0.5f);

        seq.AppendCallback(PlayAudioTimeUnitSpent);

        seq.Append(glowAppear)
            .Join(glowScaleUp)
            .Append(normalScaleInvisible)
            .Join(glowScaleDown)
            .Join(glowDissapear);
        return seq;
    }

    /// <summary>
    /// Same timing as the consume tween, but with RedGlow and the warning sound, and the slot image
    /// is left visible.
    /// </summary>
    private Tween CreateTweenWarningEmptyPeriodAtIndex(int index)
    {
        // sequence for tweening
        Sequence seq = DOTween.Sequence();

        Image glowingBall = TimeUnitImages_Glows[index];
        glowingBall.sprite = RedGlow;

        Tweener glowAppear = glowingBall.DOFade(1.0f, 0.5f);
        Tweener glowScaleUp = glowingBall.rectTransform.DOScale(1.5f, 0.5f);

        Tweener glowScaleDown = glowingBall.DOFade(0f, 0.5f);
        Tweener glowDissapear = glowingBall.rectTransform.DOScale(1.0f, 0.5f);
        
        seq.AppendCallback(PlayAudioTimeUnitEmpty);

        seq.Append(glowAppear)
            .Join(glowScaleUp)
            .Append(glowScaleDown)
            .Join(glowDissapear);

        return seq;
    }

    #endregion

    #region Show / Hide Functions

    private void OnMajorPeriodChanged()
    {
        #region Check Tween Playing State

        if (_tweenSequence != null)
        {
            if(_tweenSequence.IsPlaying())
            {
                _tweenSequence.Complete(true);
            }
        }

        _tweenSequence = DOTween.Sequence();

        #endregion

        TimeOfDayPeriod previousMajorPeriod = _currentMajorPeriod;
        // If the reported period equals the cached one, the method returns, leaving an empty fresh
        // sequence.
        _currentMajorPeriod = Singleton<GameTimeService>.Instance.PeriodOfDay;

        if (_currentMajorPeriod == previousMajorPeriod)
        {
            return;
        }

        // _currentMinorPeriod still holds the old period's value here, so the slots left unspent
        // are used up first. From a day period at minor 1 both slots go; at minor 2 only slot 0
        // goes; from Evening at minor 1, slot 0 goes.
        switch (previousMajorPeriod)
        {
            case (TimeOfDayPeriod.Evening):
            case (TimeOfDayPeriod.EveningOvertime):
                if (_currentMinorPeriod == 1)
                {
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                }
                break;

            case (TimeOfDayPeriod.Morning):
            case (TimeOfDayPeriod.Noon):
            case (TimeOfDayPeriod.Afternoon):
                if (_currentMinorPeriod == 1)
                {
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                    _tweenSequence.Insert(0, CreateTweenConsumeMinorPeriodAtIndex(1));
                }
                else if (_currentMinorPeriod == 2)
                {
                    _tweenSequence.Append(CreateTweenConsumeMinorPeriodAtIndex(0));
                }
                break;

            default:
                Log.Warn("Clock", $"Unhandled previous major period {previousMajorPeriod}");
                return;
        }

        // The overlay starts fully transparent, with the icon already chosen from the new
        // _currentMajorPeriod.
        PeriodIconImageTween.color = new Color(1.0f, 1.0f, 1.0f, 0);
        PeriodIconImageTween.enabled = true;
        PeriodIconImageTween.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);
        // Runs after the consume tweens. It switches the unused slot sprites to the new period and
        // updates how many slots are enabled.
        _tweenSequence.AppendCallback(() =>
        {
            AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Unused, TimeUnitImages_Unused);
            UpdateGraphicsForMajorPeriod();
        });

        // The tweens joined below run in parallel with this icon fade.
        Tweener iconAppear = PeriodIconImageTween.DOFade(1.0f, 0.5f);
        _tweenSequence.Append(iconAppear);

        switch (_currentMajorPeriod)
        {
            case (TimeOfDayPeriod.Evening):
            case (TimeOfDayPeriod.EveningOvertime):
                // For an evening target, Used[1] fades out while Unused[0] fades back in.
                Tweener evCycleUnitOneFadeOut = TimeUnitImages_Used[1].DOFade(0.0f, 0.5f);
                _tweenSequence.Join(evCycleUnitOneFadeOut);

                Tweener evCycleUnitOneFadeIn = TimeUnitImages_Unused[0].DOFade(1.0f, 0.5f);
                _tweenSequence.Join(evCycleUnitOneFadeIn);

                break;

            case (TimeOfDayPeriod.Morning):
            case (TimeOfDayPeriod.Noon):
            case (TimeOfDayPeriod.Afternoon):
                #region Time Period
                // For a day target, every unused slot fades back to full alpha, and Used[1] is set
                // opaque at once with a zero-length fade.
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    Tweener normalFadeOut = TimeUnitImages_Unused[i].DOFade(1.0f, 0.5f);
                    _tweenSequence.Join(normalFadeOut);
                }

                Tweener fadeOut = TimeUnitImages_Used[1].DOFade(1.0f, 0.0f);
                _tweenSequence.Join(fadeOut);
                #endregion
                break;

            default:
                Log.Warn("Clock", $"Unhandled current major period {_currentMajorPeriod}");
                return;
        }

        // Also runs when a later handler calls Complete(true) on this sequence.
        _tweenSequence.OnComplete(() =>
        {
            PeriodIconImage.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);
            PeriodIconImageTween.enabled = false;
        });
    }

    /// <summary>
    /// Snaps without animation: re-caches, resets slot visibility and sprites, then sets alpha
    /// values directly.
    /// </summary>
    private void OnDaychanged()
    {
        UpdateCurrentPeriodValues();
        UpdateGraphicsForMajorPeriod();
        UpdateSprites();

        switch (_currentMajorPeriod)
        {
            case (TimeOfDayPeriod.Evening):
            case (TimeOfDayPeriod.EveningOvertime):
                // In evening periods, every slot of both arrays is transparent except index 0.
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    TimeUnitImages_Unused[i].color = new Color(1.0f, 1.0f, 1.0f, 0);
                }

                TimeUnitImages_Unused[0].color = Color.white;

                for (int i = 0; i < TimeUnitImages_Used.Length; i++)
                {
                    TimeUnitImages_Used[i].color = new Color(1.0f, 1.0f, 1.0f, 0);
                }
                TimeUnitImages_Used[0].color = Color.white;
                break;

            case (TimeOfDayPeriod.Morning):
            case (TimeOfDayPeriod.Noon):
            case (TimeOfDayPeriod.Afternoon):
                #region Time Period
                // In day periods, every slot is fully opaque.
                for (int i = 0; i < TimeUnitImages_Unused.Length; i++)
                {
                    TimeUnitImages_Unused[i].color = Color.white;
                }

                for (int i = 0; i < TimeUnitImages_Used.Length; i++)
                {
                    TimeUnitImages_Used[i].color = Color.white;
                }
                #endregion
                break;

            default:
                Log.Warn("Clock", $"Unhandled current major period {_currentMajorPeriod}");
                return;
        }
    }

    private void UpdateSprites()
    {
        PeriodIconImage.sprite = GetCorrectIconForCurrentPeriod(PeriodIconSprites);

        AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Unused, TimeUnitImages_Unused);
        AssignImagesCorrectIconForCurrentPeriod(TimeUnitSprites_Used, TimeUnitImages_Used);
    }

    private void AssignImagesCorrectIconForCurrentPeriod(Sprite[] icons, Image[] images)
    {
        for (int i = 0; i < images.Length; ++i)
        {
            AssignImagesCorrectIconForCurrentPeriod(icons, images[i]);
        }
    }

    private void AssignImagesCorrectIconForCurrentPeriod(Sprite[] icons, Image image)
    {
        image.sprite = GetCorrectIconForCurrentPeriod(icons);
    }

    private Sprite GetCorrectIconForCurrentPeriod(Sprite[] icons)
    {
        // Night shares index 3 with the evening periods; any other value falls through to null.
        if (icons.Length < 4) return null;
        switch (_currentMajorPeriod)
        {
            case (TimeOfDayPeriod.Morning):
                return icons[0];

            case (TimeOfDayPeriod.Noon):
                return icons[1];

            case (TimeOfDayPeriod.Afternoon):
                return icons[2];

            case (TimeOfDayPeriod.Evening):
            case (TimeOfDayPeriod.EveningOvertime):
            case (TimeOfDayPeriod.Night):
                return icons[3];
        }
        return null;
    }

    #endregion //Show / Hide Functions
}
