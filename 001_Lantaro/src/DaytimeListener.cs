/*
 * Drives an Animator's "DayLighting" integer from the game-time period and, when the object is
 * enabled again, restores the animation state it had. Update records the current layer-0 state
 * hash every frame, and OnDisable copies it into _disableAnimHash along with the current "Place".
 * OnEnable then plays either that saved state or the latest state at its end, depending on where
 * the player moved. The hashes and _place are static, so all instances share them.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;


public class DaytimeListener : ManagedBehaviour {

	private const string DayLightingAnimatorParam = "DayLighting";

	[SerializeField]
	private Animator _animator;
	/// <summary>
	/// Set in OnApplicationQuit so that OnDisable, which Unity also calls during shutdown, does not
	/// record state.
	/// </summary>
	private bool _applicationIsQuitting;
	public static string _place;
	private bool _reEnableState;
	private List<string> _subPlaces = new List<string>
	{
		"KitchenTable", "KitchenCounter", "BedroomCloset", "BathroomTub", "BathroomSink"
	};

	protected override void OnGameLoaded()
	{
		GameTimeService.Instance.OnGameTimeChanged.AddListener(OnDayTimeChanged);
		GlobalProperties.Register("Place",ChangedPlace);
		base.OnGameLoaded();
	}
	
	private void ChangedPlace(GameProperty arg0)
	{
	    
	}

	void OnEnable()
	{
		// Stays false until the first OnDayTimeChanged, so enables before any time change leave
		// the animator alone.
		if (!_reEnableState)
		{
			return;
		}
		DaytimeLighting dl = PeriodOfDayToLighting(GameTimeService.Instance.PeriodOfDay);
		string place = GlobalProperties.Get<string>("Place");
		
		// Leaving a listed sub-place for an unlisted place, or being at "BedroomBed", replays the
		// state saved on disable.
		if ((!IsSubPlace(place) && IsSubPlace(_place)) || place == "BedroomBed")
		{
			_animator.Play(_disableAnimHash);
		}
		else
		{
			// A normalized time of 1 jumps straight to the end of the latest state.
			_animator.Play(_latestAnimHash, 0, 1);
		}
		_place = place;
		_animator.SetInteger(DayLightingAnimatorParam, (int)dl);
	}

	void OnApplicationQuit()
	{
		_applicationIsQuitting = true;
	}


	void OnDisable()
	{
		if (_applicationIsQuitting)
		{
			return;
		}

		if (!ServiceManager.Instance.IsLoaded)
		{
			return;
		}

		_disableAnimHash = _latestAnimHash;
		_place = GlobalProperties.Get<string>("Place");
	}


	void Update()
	{
		_latestAnimHash = _animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
	}

	private bool IsSubPlace(string place)
	{
		foreach (var subPlace in _subPlaces)
		{
			if (place == subPlace)
			{
				return true;
			}
		}

		return false;
	}

	private void OnDayTimeChanged()
	{
		DaytimeLighting dl = PeriodOfDayToLighting(GameTimeService.Instance.PeriodOfDay);
		_animator.SetInteger(DayLightingAnimatorParam, (int)dl);
		_reEnableState = true;
	}

	private DaytimeLighting PeriodOfDayToLighting(TimeOfDayPeriod period)
	{
		switch (period)
		{
			case TimeOfDayPeriod.Morning:
				return DaytimeLighting.Morning;
			case TimeOfDayPeriod.Noon:
				return DaytimeLighting.Noon;
			case TimeOfDayPeriod.Afternoon:
				// The lighting runs one step later than the period: Afternoon uses Evening
				// lighting, and Evening onward uses Night.
				return DaytimeLighting.Evening;
			case TimeOfDayPeriod.Evening:
				return DaytimeLighting.Night;
			case TimeOfDayPeriod.EveningOvertime:
				return DaytimeLighting.Night;
			case TimeOfDayPeriod.Night:
				return DaytimeLighting.Night;
		}

		Log.Error("TimeOfDay", "No daytime lighting implemented for period: " + period, gameObject);
		// Any unmapped period logs an error and falls back to Morning lighting.
		return DaytimeLighting.Morning;
	}

	protected override void OnReset()
	{
		// If no animator is assigned, the one on this GameObject is used.
		if (_animator == null)
		{
			_animator = GetComponent<Animator>();
		}
	}

	public static int _disableAnimHash = -1;
	public static int _latestAnimHash = -1;
}
