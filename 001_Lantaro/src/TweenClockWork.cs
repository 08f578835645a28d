/*
 * Spins a clock's hands to show hours passing: the big hand makes one full turn per hour and the
 * little hand turns 30 degrees per hour, both over the same total time. PrepareTween sets the
 * little hand's starting angle, and RunTween does not call it.
 */
using System;
using DG.Tweening;
using PRIBEVAN;
using TMPro;
using UnityEngine;

public class TweenClockWork : AbstractTween
{
	[SerializeField]
	private GameObject _bigHand;

	[SerializeField]
	private GameObject _littleHand;

	[SerializeField]
	private int startRotation = -125;

	[SerializeField]
	private int HoursPassed = 10;

	[SerializeField]
	private float duration = 2.0f; // Either way this takes for the player to transition

	protected override void StoreTweenObjectValues()
	{
	}

	public override void PrepareTween()
	{
		this.StoreTweenObjectValues();
		this._littleHand.transform.rotation = Quaternion.Euler(0, 0, this.startRotation);
	}

	protected override void ResetTweenObjectValues()
	{
	}

	public override void RunTween(Action tweenFinishedCallback)
	{
		// With the defaults, each turn takes 2.0 / 10 = 0.2 s and loops 10 times, 2 s in all; the
		// little hand covers -300 degrees in that time.
		var bigHandTween = this._bigHand.transform.DORotate(new Vector3(0, 0, -360), this.duration / this.HoursPassed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
			.SetLoops(this.HoursPassed);
		var tween = this._littleHand.transform.DORotate(new Vector3(0, 0, -30 * this.HoursPassed), bigHandTween.Duration(), RotateMode.LocalAxisAdd).SetEase(Ease.Linear);

		this._fullSequence = DOTween.Sequence()
			.Append(bigHandTween)
			.Join(tween)
			.OnKill(() => 
			{
				tweenFinishedCallback();
				this._fullSequence = null;
			});
	}
}
