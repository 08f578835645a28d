using System;
using DG.Tweening;
using PRIBEVAN;

/// <summary>
/// Base for the credits tweens: PrepareTween stores object values and RunTween plays them and
/// reports completion.
/// </summary>
public abstract class AbstractTween : ManagedBehaviour
{
	protected Sequence _fullSequence;

	/// <summary>
	/// Start running the tween
	/// </summary>
	/// <param name="tweenFinishedCallback">Tween finished callback.</param>
	public abstract void RunTween(Action tweenFinishedCallback);

	protected abstract void StoreTweenObjectValues();

	/// <summary>
	/// Resets the tween to be ready for the next round
	/// </summary>
	protected abstract void ResetTweenObjectValues();

	/// <summary>
	/// Calls ResetTween, which is empty unless a subclass overrides it.
	/// </summary>
	public virtual void OnEnable()
	{	
		this.ResetTween();
	}

	public virtual void Update()
	{
	}

	public virtual void RunTweenInEditor()
	{
		this.PrepareTween();
		this.RunTween(() => UnityEngine.Debug.Log("Finished tween"));
	}

	public virtual void ForceKill()
	{
		// Only a sequence that is still playing is killed.
		if (this._fullSequence != null && this._fullSequence.IsPlaying()) {
			this._fullSequence.Kill();
		}
	}

	public virtual void ResetTween() 
	{
	}

	public virtual void PrepareTween()
	{
		this.StoreTweenObjectValues();
	}
}
