/*
 * Runs a fishing minigame. While SetActive(true) is in effect, Update replays the bobbing tween at
 * random intervals drawn from _tweenReplayRange. FinalizeFishing decides the outcome: reeling in
 * while the bobbing tween plays rolls against a catch chance for a fish or a shoe, and reeling in
 * at any other time fails. The catch chance starts from a global property and grows after each
 * shoe.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class ActivityFishing : ManagedBehaviour
{
	[SerializeField]
	private Vector2 _tweenReplayRange = new Vector2(2f, 4f);
	
	[SerializeField]
	private TweenCommand _tweenCommand;

	[SerializeField]
	private TweenDuckBobbing _DuppTweener;

	[SerializeField]
	private GameObject _fishObject;

	[SerializeField]
	private TweenCommand _fishTweenCommand;

	[SerializeField]
	private GameObject _garbageObject;

	[SerializeField]
	private TweenCommand _garbageTweenCommand;

	[SerializeField]
	private AbstractCommandHandler _disableSelfCommand;
	
	[Space]
	[Audio.AudioEvent][SerializeField]
	string OnDuppTweenAudio;
	[Audio.AudioEvent][SerializeField]
	string OnReelInAudio;
	[Audio.AudioEvent][SerializeField]
	string OnCaughtFishAudio;
	[Audio.AudioEvent][SerializeField]
	string OnCaughtBootAudio;
	
	public UnityEngine.Events.UnityEvent OnFailedFishing;

	private bool _isActive;
	private float _nextDelay;
	private float _deltaTime;

	/// <summary>
	/// Example with the defaults 0.5 and 0.2: shoes raise it to 0.7, 0.9, then 1.1, at which point
	/// every roll catches a fish; a catch resets it to the initial value.
	/// </summary>
	private float _catchFishPercentage = 0.5f;
	
	protected override void OnStart()
	{
		base.OnStart();
		SetupNextDelay();

		// When services already report FinishedPulse, the initial catch chance is read immediately
		// instead of waiting for OnGameLoaded.
		if (ServiceManager.Instance.FinishedPulse)
		{
			OnGameLoadedInternal();
		}
	}

	protected override void OnGameLoaded()
	{
		OnGameLoadedInternal();
		base.OnGameLoaded();
	}

	private void OnGameLoadedInternal()
	{
		_catchFishPercentage = GlobalProperties.Get<float>("InitialCatchFishPercentage", 0.5f);
	}
	
	protected override void OnResumed()
	{
		base.OnResumed();
		SetupNextDelay();
	}

	// Called from Unity
	public void StartFishing()
	{
		Audio.AudioManager.Controller.PlayAudioEvent(OnReelInAudio);
	}

	void Update()
	{
		if (_isActive == false)
		{
			return;
		}

		_deltaTime += Time.deltaTime;
		if (_deltaTime >= _nextDelay)
		{
			// A replay is skipped while the previous bob is still playing; only the timer is
			// rescheduled.
			if (_DuppTweener.IsPlaying())
			{
				SetupNextDelay();
				return;
			}

			_tweenCommand.Run();
			Audio.AudioManager.Controller.PlayAudioEvent(OnDuppTweenAudio);
			SetupNextDelay();
		}
	}
	
	// Called from Unity
	public void FinalizeFishing()
	{
		if (_DuppTweener.IsPlaying())
		{
			float randomChance = Random.Range(0f, 1f);

			if (randomChance < _catchFishPercentage)
			{
				_catchFishPercentage = GlobalProperties.Get<float>("InitialCatchFishPercentage", 0.5f);
				
				_fishObject.SetActive(true);
				foreach (AbstractTween tween in _fishTweenCommand.TweensToFire)
				{
					tween.PrepareTween();
				}
				_fishTweenCommand.Run();
				_disableSelfCommand.Run();
				Audio.AudioManager.Controller.PlayAudioEvent(OnCaughtFishAudio);				
				GlobalProperties.Set<string>("LastItemFished", "FishedFish");
                CheckAchievement.Instance.GoFishingAchievement();
			}
			else
			{
				_catchFishPercentage+= GlobalProperties.Get<float>("IncrementalCatchFishPercentage", 0.2f);
				
				_garbageObject.SetActive(true);
				foreach (AbstractTween tween in _garbageTweenCommand.TweensToFire)
				{
					tween.PrepareTween();
				}
				_garbageTweenCommand.Run();
				_disableSelfCommand.Run();
				Audio.AudioManager.Controller.PlayAudioEvent(OnCaughtBootAudio);
				GlobalProperties.Set<string>("LastItemFished", "FishedShoe");
			}
			
		}
		else
		{
			_disableSelfCommand.Run();
			OnFailedFishing.Invoke();
			Audio.AudioManager.Controller.PlayAudioEvent(OnReelInAudio);
		}
	}

	public void SetActive(bool value)
	{
		_isActive = value;
	}

	private void SetupNextDelay()
	{
		_deltaTime += Time.deltaTime;
		// The delay is an absolute point on the accumulated _deltaTime clock: with _deltaTime at
		// 10 and a roll of 3, the next bob is due once it reaches about 13, plus the frame delta
		// added above.
		_nextDelay = _deltaTime + Random.Range(_tweenReplayRange.x, _tweenReplayRange.y);;
	}

}
