/*
 * Shrinks a letter to zero scale while moving it to the target's world position, both over two
 * seconds in one DOTween sequence. PrepareTween stores the letter's position and scale; when the
 * sequence is killed, those values are restored, the finish callback runs and the sequence field
 * is cleared.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TweenDocument : AbstractTween
{
    [SerializeField]
    public Transform letter;

    [SerializeField]
    public Transform target;
    
	private Vector3 _storedLetterScale;
    private Vector3 _storedLetterPos;
    
    
    protected override void StoreTweenObjectValues()
    {
	    _storedLetterPos = this.letter.transform.position;
	    _storedLetterScale = this.letter.transform.localScale;
    }

    public override void PrepareTween()
    {
	    StoreTweenObjectValues();
    }

    protected override void ResetTweenObjectValues()
    {
	    this.letter.transform.position = _storedLetterPos;
	    this.letter.transform.localScale = _storedLetterScale;
    }

    public override void RunTween(Action tweenFinishedCallback)
    {
	    var scaleDown = letter.DOScale(Vector3.zero, 2);
	    var goToMom = letter.DOMove(target.position, 2);
	    
	    _fullSequence = DOTween.Sequence();
	   
	    _fullSequence.Append(scaleDown).Join(goToMom).OnKill(() =>
	    {
		    ResetTweenObjectValues();
		    tweenFinishedCallback.Invoke();
		    _fullSequence = null;
	    });
    }
}
