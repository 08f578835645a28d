/*
 * Adapts the clock for a wired layout. The pointer swings through a fixed 100-degree arc within
 * each major period, the main overlay fills by fixed steps inside the period, and a second overlay
 * fills in quarters by major period. Changes tween over one second on local rotation and fill
 * amounts, and ForceUpdate applies the same values at once. The secondary fill comes from
 * GetMajorRotation, which goes through GetPeriodNum. Each update therefore also sets the
 * time-period sprite and recolours the main overlay from a colour list that PopulateColorArray
 * must fill first, in OnStart or ForceUpdate.
 */
using DG.Tweening;
using PRIBEVAN;
using System.Collections.Generic;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using GameTime = PRIBEVAN.GameTime;

public class TempWiredClock : TempClock
{
    public Image secundaryOverly;
    public Image TimePeriodImage;
    public Sprite[] TimePeriods;
    /// <summary>
    /// Holds raw 0-255 channel values; GetPeriodNum divides each by 256 when it applies one.
    /// </summary>
    List<Color> _overlayColors = new List<Color>();
    /// <summary>
    /// The two limits are 100 degrees apart, and PointerRotation moves from the first toward the
    /// second.
    /// </summary>
    const float _pointerMinLimit = -38.6f;
    const float _pointerMaxLimit = -138.6f;

    protected override void OnStart()
    {
        base.OnStart();
        PopulateColorArray();
    }

    /// <summary>
    /// Unlike the base handler, this sets the pointer from PointerRotation and the main fill from
    /// Offset, while GetMajorRotation feeds the secondary overlay.
    /// </summary>
    protected override void OnDayTimeChanged()
    {

        pointer.DOLocalRotate(new Vector3(pointer.localRotation.x, pointer.localRotation.y, PointerRotation()), 1).OnComplete(() =>
        {
            pointer.localRotation = Quaternion.Euler(pointer.localRotation.x, pointer.localRotation.y, PointerRotation());
        });

        DOTween.To(() => overlay.fillAmount, x => { overlay.fillAmount = x; }, Offset(), 1).OnComplete(() =>
        {
            overlay.fillAmount = Offset();
        });

        DOTween.To(() => secundaryOverly.fillAmount, x => { secundaryOverly.fillAmount = x; }, GetMajorRotation(), 1).OnComplete(() =>
        {
            secundaryOverly.fillAmount = GetMajorRotation();
        });
        UpdateIcon();
        UpdateTimePeriodImage();

    }


    void PopulateColorArray()
    {
        // Guarded so that repeated calls from OnStart and ForceUpdate add the four colours only
        // once.
        if (_overlayColors.Count == 0)
        {
            _overlayColors.Add(new Color(53, 118, 134));
            _overlayColors.Add(new Color(38, 90, 146));
            _overlayColors.Add(new Color(202, 176, 60));
            _overlayColors.Add(new Color(90, 48, 59));
        }
    }

    void UpdateTimePeriodImage()
    {
        // Uses the same period-to-index mapping as UpdateIcon, so a non-empty TimePeriods array
        // needs four sprites.
        if (TimePeriods.Length <= 0 || TimePeriodImage == null)
            return;

        switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
        {
            case GameTime.TimeOfDayPeriod.Undefined:
            case GameTime.TimeOfDayPeriod.Morning:
                TimePeriodImage.sprite = TimePeriods[0];
                break;
            case GameTime.TimeOfDayPeriod.Noon:
                TimePeriodImage.sprite = TimePeriods[1];
                break;
            case GameTime.TimeOfDayPeriod.Afternoon:
                TimePeriodImage.sprite = TimePeriods[2];
                break;
            case GameTime.TimeOfDayPeriod.Evening:
                TimePeriodImage.sprite = TimePeriods[3];
                break;
            case GameTime.TimeOfDayPeriod.EveningOvertime:
                TimePeriodImage.sprite = TimePeriods[3];
                break;
            case GameTime.TimeOfDayPeriod.Night:
                TimePeriodImage.sprite = TimePeriods[3];
                break;
        }
    }

    /// <summary>
    /// Returns 1 to 4 for Morning, Noon, Afternoon and the three late periods, and also sets the
    /// time-period sprite and overlay colour for them. Undefined and other values return 1 with no
    /// side effects. TimePeriods and _overlayColors are read at indexes 0 to 3, so both must hold
    /// four entries.
    /// </summary>
    int GetPeriodNum()
    {
        switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
        {
            case GameTime.TimeOfDayPeriod.Morning:
                TimePeriodImage.sprite = TimePeriods[0];
                overlay.color = new Color((float)_overlayColors[0].r / (float)256, (float)_overlayColors[0].g / (float)256, (float)_overlayColors[0].b / (float)256, overlay.color.a);
                return 1;
            case GameTime.TimeOfDayPeriod.Noon:
                TimePeriodImage.sprite = TimePeriods[1];
                overlay.color = new Color((float)_overlayColors[1].r / (float)256, (float)_overlayColors[1].g / (float)256, (float)_overlayColors[1].b / (float)256, overlay.color.a);
                return 2;
            case GameTime.TimeOfDayPeriod.Afternoon:
                TimePeriodImage.sprite = TimePeriods[2];
                overlay.color = new Color((float)_overlayColors[2].r / (float)256, (float)_overlayColors[2].g / (float)256, (float)_overlayColors[2].b / (float)256, overlay.color.a);
                return 3;
            case GameTime.TimeOfDayPeriod.Evening:
                TimePeriodImage.sprite = TimePeriods[3];
                overlay.color = new Color((float)_overlayColors[3].r / (float)256, (float)_overlayColors[3].g / (float)256, (float)_overlayColors[3].b / (float)256, overlay.color.a);
                return 4;
            case GameTime.TimeOfDayPeriod.EveningOvertime:
                TimePeriodImage.sprite = TimePeriods[3];
                overlay.color = new Color((float)_overlayColors[3].r / (float)256, (float)_overlayColors[3].g / (float)256, (float)_overlayColors[3].b / (float)256, overlay.color.a);
                return 4;
            case GameTime.TimeOfDayPeriod.Night:
                TimePeriodImage.sprite = TimePeriods[3];
                overlay.color = new Color((float)_overlayColors[3].r / (float)256, (float)_overlayColors[3].g / (float)256, (float)_overlayColors[3].b / (float)256, overlay.color.a);
                return 4;
            default: return 1;
        }
    }

    /// <summary>
    /// Divides the 100-degree arc evenly by the number of minor periods, counting from minor value
    /// 1. For example, 4 minor periods at minor value 3 give a step of 25 and an angle of -38.6 -
    /// 50 = -88.6.
    /// </summary>
    float PointerRotation()
    {
        int minorPeriods = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;
        float percentageTimePerMinorPeroid = Mathf.Abs(_pointerMaxLimit - _pointerMinLimit) / minorPeriods;
        float degrees = _pointerMinLimit - (percentageTimePerMinorPeroid * ((int)_gameTimeService.MinorPeriod - 1));
        return degrees;
    }

    /// <summary>
    /// Returns the secondary fill, not an angle: 0, 0.25, 0.5 or 0.75 for period numbers 1 to 4.
    /// Undefined also gives 0.
    /// </summary>
    protected override float GetMajorRotation()
    {
        return (GetPeriodNum() - 1) * 0.25f;
    }

    /// <summary>
    /// Uses the same step as PointerRotation, scaled to a fraction: 4 minor periods at minor value
    /// 3 give 25 * 2 / 100 = 0.5.
    /// </summary>
    protected override float GetMinorRotation()
    {
        int minorPeriods = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;
        float percentageTimePerMinorPeroid = Mathf.Abs(_pointerMaxLimit - _pointerMinLimit) / minorPeriods;
        float degrees = percentageTimePerMinorPeroid * ((int)_gameTimeService.MinorPeriod - 1);
        return degrees / 100;

    }

    /// <summary>
    /// Maps each minor period to a fill amount. Morning steps through 0, 0.347 and 0.638; Noon and
    /// Afternoon through 0, 0.306, 0.5 and 0.705; the evening and night periods through 0 and 0.5.
    /// Any other minor value gives 1, and an unlisted major period gives 0.
    /// </summary>
    float Offset()
    {
        switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
        {
            case GameTime.TimeOfDayPeriod.Morning:
                switch ((GameTime.MinorTimeOfDayPeriod)_gameTimeService.MinorPeriod)
                {
                    case GameTime.MinorTimeOfDayPeriod.Early:
                        return 0f;
                    case GameTime.MinorTimeOfDayPeriod.Middle:
                        return 0.347f;
                    case GameTime.MinorTimeOfDayPeriod.MiddleLate:
                        return 0.638f;
                    default:
                        return 1f;
                }
            case GameTime.TimeOfDayPeriod.Noon:
            case GameTime.TimeOfDayPeriod.Afternoon:
                switch ((GameTime.MinorTimeOfDayPeriod)_gameTimeService.MinorPeriod)
                {
                    case GameTime.MinorTimeOfDayPeriod.Early:
                        return 0f;
                    case GameTime.MinorTimeOfDayPeriod.Middle:
                        return 0.306f;
                    case GameTime.MinorTimeOfDayPeriod.MiddleLate:
                        return 0.5f;
                    case GameTime.MinorTimeOfDayPeriod.Late:
                        return 0.705f;
                    default:
                        return 1f;
                }
            case GameTime.TimeOfDayPeriod.Evening:
            case GameTime.TimeOfDayPeriod.EveningOvertime:
            case GameTime.TimeOfDayPeriod.Night:
                switch ((GameTime.MinorTimeOfDayPeriod)_gameTimeService.MinorPeriod)
                {
                    case GameTime.MinorTimeOfDayPeriod.Early:
                        return 0f;
                    case GameTime.MinorTimeOfDayPeriod.Middle:
                        return 0.5f;
                    default:
                        return 1f;
                }
            default:
                return 0f;
        }
    }

    public override void ForceUpdate()
    {

        // When the service is unset, the colour list is filled here as well, because
        // GetMajorRotation below reads it.
        if (_gameTimeService == null)
        {
            _gameTimeService = Singleton<GameTimeService>.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
            PopulateColorArray();
        }
        pointer.localRotation = Quaternion.Euler(pointer.localRotation.x, pointer.localRotation.y, PointerRotation());
        overlay.fillAmount = Offset();
        secundaryOverly.fillAmount = GetMajorRotation();
        UpdateIcon();
        UpdateTimePeriodImage();
    }
}
