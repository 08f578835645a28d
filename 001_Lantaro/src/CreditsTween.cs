/*
 * Plays the end credits as one DOTween sequence: a pre-credits group fades in and out, the scroll
 * container then slides linearly to a target placed above the text, the scrolling group fades out,
 * and the credits music starts at a fixed offset. The caller's callback runs when the sequence is
 * killed, which with DOTween's default auto-kill happens when it completes.
 */
using Audio;
using System;
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using TMPro;

/// <summary>
/// Scrolling Credits Code
/// </summary>
public class CreditsTween : AbstractTween
{
	public CanvasGroup PreCreditsCanvasGroup;
	public float PreCreditsDelay = 1f;
	public float PreCreditsFadeTime = .5f;
	public float PreCreditsDuration = 10f;

	public RectTransform ScrollContainer;
	public CanvasGroup ScrollCanvasGroup;
	public RectTransform ScrollTarget;

	[AudioEvent]
	public string CreditsMusic = String.Empty;
	public float CreditsMusicDelay = 5f;

	[SerializeField]
	private TextMeshProUGUI TextMeshProComponent;

	public float DelayBeforeCredits = 1f;
	public float ScrollingDuration;

	[ContextMenu("Start tween")]
	public void StartTween()
	{
		this.RunTween(() => Debug.Log("Tween is finished"));
	}

	public override void RunTween(Action tweenFinishedCallback)
	{
		// The target's height is the text's preferred height plus half of what GetHeight returns
		// for this object's RectTransform; 3000 of text in a 1080-high rect puts it at y 3540.
		this.ScrollTarget.anchoredPosition = new Vector2(0, this.TextMeshProComponent.preferredHeight + this.RectTransform.GetHeight() / 2);

		var sequence = DOTween.Sequence();

		this.PreCreditsCanvasGroup.alpha = 0;

		var tween1 = this.PreCreditsCanvasGroup.DOFade(1, this.PreCreditsFadeTime).SetDelay(this.PreCreditsDelay);
		var tween2 = this.PreCreditsCanvasGroup.DOFade(0, this.PreCreditsFadeTime).SetDelay(this.PreCreditsDuration);

		// These achievement calls run once when the credits start, not when the scroll ends.
		SteamAchievements.Instance.setAchievement("Acco6");
		Debug.Log("6成就达成!!!!!!!!");
		CheckAchievement.Instance.OnlyDrinkPorridgeAchievementEndCheck();
		CheckAchievement.Instance.NeverWorkOvertimeAchievement();
		CheckAchievement.Instance.NeverSpeakStoryEndCheckAchievement();
		CheckAchievement.Instance.GameTimeAchievement();
		CheckAchievement.Instance.GoToGermany();
		var tween3 = this.ScrollContainer.DOMove(this.ScrollTarget.position, this.ScrollingDuration).SetEase(Ease.Linear).SetDelay(this.DelayBeforeCredits);

		var tween4 = this.ScrollCanvasGroup.DOFade(0, this.PreCreditsFadeTime).SetDelay(this.PreCreditsDelay);

		// Appended tweens run one after another, and each delay counts inside its own slot. With
		// the defaults the fade-in ends at 1.5 s, the fade-out at 12 s, and scrolling starts at 13
		// s. The music callback lands at 0.5+1+0.5+10+1+5 = 18 s, which is CreditsMusicDelay after
		// the scroll begins.
		sequence
			.Append(tween1)
			.Append(tween2)
			.Append(tween3)
			.Append(tween4)
			.InsertCallback(
				this.PreCreditsFadeTime + 
				this.PreCreditsDelay + 
				this.PreCreditsFadeTime + 
				this.PreCreditsDuration + 
				this.DelayBeforeCredits + this.CreditsMusicDelay,
				() => 
				{
					AudioManager.Controller.PlayMusicEvent(this.CreditsMusic, true);
				})
			.OnKill(() => tweenFinishedCallback());
	}

	protected override void StoreTweenObjectValues()
	{
	}

	protected override void ResetTweenObjectValues()
	{
	}
}
