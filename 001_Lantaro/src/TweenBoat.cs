/*
 * Moves the target to the animation target's position over the set duration, then puts it back at
 * the position stored when the tween started and calls the callback.
 */
using System;
using DG.Tweening;
using PRIBEVAN;
using TMPro;
using UnityEngine;

public class TweenBoat : AbstractTween
{
	[SerializeField]
	private Transform target;

	[SerializeField]
	private Transform animationTarget;

	[SerializeField]
	private Vector3 direction;

	[SerializeField]
	private float duration;

	private Vector3 _storedTargetPos;

	public TweenBoat()
	{
	}

	protected override void StoreTweenObjectValues()
	{
		this._storedTargetPos = this.target.position;
	}

	/// <summary>
	/// Moves the target back to its stored position
	/// </summary>
	protected override void ResetTweenObjectValues()
	{
		this.target.position = this._storedTargetPos;
	}

	public override void RunTween(Action tweenFinishedCallback)
	{
		this.PrepareTween();
		
		var tween = this.target.DOMove(this.animationTarget.position, this.duration);

		// OnComplete fires only when the tween finishes on its own, so ForceKill stops the boat
		// without resetting it or calling the callback.
		this._fullSequence = DOTween.Sequence()
			.Append(tween)
			.OnComplete(() => 
			{ 
				this.ResetTweenObjectValues();
				tweenFinishedCallback();
				this._fullSequence = null;
			});
	}
}
