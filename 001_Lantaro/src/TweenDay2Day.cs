/*
 * Rolls an in-game calendar from the previous game day to the current one across day-number,
 * day-name and month-name labels. InitializeDate takes a base date from global properties once the
 * game loads. PrepareTween then derives the old and new dates from GameTimeService and shows the
 * old one. RunTween builds looping day and month sequences, and each day loop advances _tweenDate
 * one day and rewrites the labels. Killing the day sequence also kills the month sequence,
 * restores the layout and shows the new date.
 */
using System;
using System.Globalization;
using DG.Tweening;
using PRIBEVAN;
using TMPro;
using UnityEngine;


public class TweenDay2Day : AbstractTween
{
	private float sequenceTimeScale;
    public Ease easing;
    /// <summary>
    /// This field is static, so all instances share it; it is set by RunTween and never cleared
    /// here.
    /// </summary>
    public static bool HasStarted = false;

	private enum TimeType
	{
		Day, 
		Month
	}
	
	
	[Header("Day (date) related variables")]
	public TextMeshProUGUI PreviousDay;
	public TextMeshProUGUI CurrentDay;
	public TextMeshProUGUI NextDay;
	public TextMeshProUGUI NextAgainDay;
	public RectTransform DayContainer;
	public RectTransform DayContainerTarget;
	 
	
	[Header("Day (named) related variables")]
	public TextMeshProUGUI CurrentNamedDay;
	public TextMeshProUGUI NextNamedDay;
	public RectTransform NamedDayContainer;
	public RectTransform NamedDayContainerTarget;
	
	
	[Header("Month related variables")]
	public TextMeshProUGUI CurrentMonth;
	public TextMeshProUGUI NextMonth;
	public RectTransform MonthContainer; 
	public RectTransform MonthContainerTarget;
	
	
	/// <summary>
	/// Holds the date shown while the roll runs. The day loops advance it, and the month loop's
	/// step handler reads it.
	/// </summary>
	private DateTime _tweenDate;
	private Sequence _dayDateSequence;
	private Sequence _monthDateSequence;
	
	private DateTime _initialDateTime;
	private DateTime _oldDateTime;
	private DateTime _newDateTime;

	private Vector3 _dayContainterPos;
	private Vector3 _namedDayContainerPos;
	private float _currentDayFontSize;
	private float _nextDayFontSize;

	private Vector3 _monthContainerPos;



	protected override void OnGameLoaded()
	{
		InitializeDate();
	}

	protected override void OnStart()
	{
		base.OnStart();
	}


	public override void RunTweenInEditor()
	{
		base.RunTweenInEditor();
	}

	/// <summary>
	/// Only the day sequence is killed; its kill handler then kills the month sequence, resets the
	/// layout and calls the finish callback.
	/// </summary>
	public override void ForceKill()
	{
		if (_dayDateSequence != null && _dayDateSequence.IsPlaying())
		{
			_dayDateSequence.Kill();
		}
	}

	private void InitializeDate()
	{
		int day = GlobalProperties.Instance["Day"].Get<int>();
		string dateString = GlobalProperties.Instance["DateTime"].Get<string>();
		
		// The day/month/year pattern is tried first, then a general invariant parse. If both fail,
		// the out value is left at DateTime.MinValue.
		if (DateTime.TryParseExact(dateString, "d/M/yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out _initialDateTime) ||
			DateTime.TryParse(dateString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out _initialDateTime))
		{
			// The stored day count offsets the base date: a Day of 5 shows the date five days
			// after the parsed one.
			_tweenDate = _oldDateTime = _initialDateTime.AddDays(day);
			
			// Update values.
			UpdateAllDateValues(_oldDateTime);
		}
		else
		{
			Log.Error("Tween", "Issue with parsing datetime");
		}
	}
	
	private void UpdateAllDateValues(DateTime date)
    {
        UpdateDayDateValues(date);
        UpdateMonthDateValues(date);
    }

    private void UpdateDayDateValues(DateTime date)
    {
        // AddDays rolls across month ends, so a date on the 31st of a 31-day month shows 30, 31, 1
        // and 2.
        var prevDate = date.AddDays(-1);
        PreviousDay.text = prevDate.Day.ToString();

        CurrentDay.text = date.Day.ToString();
        // Day and month names are formatted in the invariant culture before being used as
        // localisation keys, so the keys do not depend on the device culture.
        CurrentNamedDay.text = GetTranslatedTime(date.ToString("dddd", CultureInfo.InvariantCulture), TimeType.Day);

        var nextDate = date.AddDays(1);
        NextDay.text = nextDate.Day.ToString();
        NextNamedDay.text = GetTranslatedTime(nextDate.ToString("dddd", CultureInfo.InvariantCulture), TimeType.Day);

        var nextAgainDate = date.AddDays(2);
        NextAgainDay.text = nextAgainDate.Day.ToString();
    }

    private string GetTranslatedTime(string capitalisedTimeDay, TimeType type)
    {
        // Builds keys such as Time_Day_Monday from the invariant English name. A missing key is
        // logged and the English name is shown instead.
        string localisationKey = type == TimeType.Day ? "Time_Day_{0}" : "Time_Month_{0}";
        string localisationTarget = string.Format(localisationKey, capitalisedTimeDay);
        if (LocalisationService.HasKey(localisationTarget))
            return LocalisationService.GetText(localisationTarget);
        
        Log.Error("Localisation key does not exist: " + localisationTarget);
        return capitalisedTimeDay;
    }
    
    private void UpdateMonthDateValues(DateTime date)
    {
        var currentMonthString = date.ToString("MMMM", CultureInfo.InvariantCulture);
        var nextMonthString = date.AddMonths(1).ToString("MMMM", CultureInfo.InvariantCulture);
		CurrentMonth.text = GetTranslatedTime(currentMonthString, TimeType.Month);
		NextMonth.text = GetTranslatedTime(nextMonthString, TimeType.Month);
    }


    protected override void StoreTweenObjectValues()
    {
		_dayContainterPos = DayContainer.position;
		_namedDayContainerPos = NamedDayContainer.position;
		_currentDayFontSize = CurrentDay.fontSizeMax;
		_nextDayFontSize = NextDay.fontSizeMax;
		
        _monthContainerPos = MonthContainer.position;

    }

    protected override void ResetTweenObjectValues()
    {
        DayContainer.position = _dayContainterPos;
        NamedDayContainer.position = _namedDayContainerPos;
        CurrentDay.fontSizeMax = _currentDayFontSize;
        NextDay.fontSizeMax = _nextDayFontSize;
        
        MonthContainer.position = _monthContainerPos;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
        
        // Both day counts are offsets from _initialDateTime: a previous day of 4 and a current day
        // of 7 give old and new dates three days apart.
        int startDay = Singleton<GameTimeService>.Instance.GetPreviousDay();
        int endDay = Singleton<GameTimeService>.Instance.Day;
		
		_oldDateTime = _initialDateTime.AddDays(startDay);
		_newDateTime = _initialDateTime.AddDays(endDay);

		UpdateAllDateValues(_oldDateTime);
		
		base.PrepareTween();
    }


    private void CreateMonthSequence()
    {
        // Counts month boundaries crossed. November to February of the following year gives 12 + 2
        // - 11 = 3 loops, and two dates in the same month give 0.
        int diffMonths = (_newDateTime.Year - _oldDateTime.Year) * 12 + _newDateTime.Month - _oldDateTime.Month;
        // Each loop end rewrites the month labels from _tweenDate, which the day loops advance.
        var monthTween = MonthContainer.DOMove(MonthContainerTarget.position, 2f)
                                .SetEase(Ease.Linear)
                                .SetLoops(diffMonths)
                                .OnStepComplete(() => UpdateMonthDateValues(_tweenDate));
        
        // Using diffMonths / 2 as timeScale compresses the 2 × diffMonths second timeline into 4
        // s.
        _monthDateSequence = DOTween.Sequence();
        _monthDateSequence
            .Append(monthTween)
            .SetEase(easing);
        
        // Multiple tweens are done during 2 secs: create the right time-division
        _monthDateSequence.timeScale = diffMonths / 2f;
    }

    private void CreateDaySequence()
    {
        int diffDays = (int)(_newDateTime - _oldDateTime).TotalDays;
        // Each 2 s loop slides the container to its target, and DOTween's default restart looping
        // returns it to the start for the next loop.
        var dayMovingTween = DayContainer.DOMove(DayContainerTarget.position, 2f)
                                    .SetEase(Ease.Linear)
                                    .SetLoops(diffDays);
        var dayNamedMovingTween = NamedDayContainer.DOMove(NamedDayContainerTarget.position, 2f)
                                    .SetEase(Ease.Linear)
                                    .SetLoops(diffDays);

        // Only this tween advances the date, so IncrementDayValues runs once per loop, diffDays
        // times in all.
        var fontSizeChangeTween = DOTween.To(() => CurrentDay.fontSizeMax, x => CurrentDay.fontSizeMax = x, 27f, 2f)
	        .SetLoops(diffDays)
	        .OnStepComplete(IncrementDayValues);
        var fontSizeChangeTweenNext = DOTween.To(() => NextDay.fontSizeMax, x => NextDay.fontSizeMax = x, 60f, 2f)
            .SetLoops(diffDays);
        
        // diffDays loops of 2 s make a timeline of 2 × diffDays seconds, and a timeScale of
        // diffDays / 2 plays it in 4 s for any count: 3 days are 6 s at speed 1.5.
        _dayDateSequence = DOTween.Sequence();
        _dayDateSequence
            .Append(dayMovingTween)
            .Join(dayNamedMovingTween)
            .Join(fontSizeChangeTween)
            .Join(fontSizeChangeTweenNext)
			.SetEase(easing);
        
        // Multiple tweens are done during 2 secs: create the right time-division
        _dayDateSequence.timeScale = diffDays / 2f;
    }



    public override void RunTween(Action finishedTweenCallback)
    {
        HasStarted = true;
        
        // The displayed date restarts from the old date because earlier runs may have advanced it.
        _tweenDate = _oldDateTime;
        
        CreateMonthSequence();
        CreateDaySequence();
        
        _dayDateSequence.OnKill(() =>
        {
            // Safely check if all active months tweens are also killed.
            if (_monthDateSequence != null && _monthDateSequence.IsPlaying())
            {
                _monthDateSequence.Kill();
            }
            
            // The layout is restored before the final labels are written, so the new date appears
            // in the containers' original positions.
            ResetTweenObjectValues();
            UpdateAllDateValues(_newDateTime);
            finishedTweenCallback();
        });
    }
    
    private void IncrementDayValues()
    {
	    _tweenDate = _tweenDate.AddDays(1);
        UpdateDayDateValues(_tweenDate);
    }

}
