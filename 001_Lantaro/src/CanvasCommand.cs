/*
 * Applies a configured alpha, interactability and raycast blocking to a CanvasGroup when the
 * command runs, either at once or through a fade coroutine hosted on the GameManager. While a fade
 * runs, the command listens for the child's away state and can abort the fade through a shared
 * ControlToken; the fade's completion callback clears the token and stops listening. The FadeTo
 * extension moves alpha linearly each frame and snaps to the target at the end.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using System.Collections;
using UnityEngine;

public class CanvasCommand : AbstractCommandHandler
{
    [Range(0f, 1f)]
    [SerializeField]
    private float _alpha;
    [SerializeField]
    private bool _interactable;
    [SerializeField]
    private bool _blocksRaycast;
    [SerializeField]
    private CanvasGroup _group;
    [SerializeField]
    private bool _fade;
    [SerializeField]
    private float _fadeTime;

    private Async.ControlToken _controlToken;
    protected override void RunInternal()
    {
        if(_fade == false)
        {
            _group.alpha = _alpha;
        }
        else
        {
            _controlToken = new Async.ControlToken();
            AbstractGameProperties<GlobalProperties>.Register("ChildAwayState", OnAwayStateChanged);
            GameManager.Instance.StartCoroutine(_group.FadeTo(_alpha, _fadeTime, onComplete, _controlToken));
        }
        // Interactable and raycast flags are applied immediately, even while a fade is still in
        // progress.
        _group.interactable = _interactable;
        _group.blocksRaycasts = _blocksRaycast;
    }

    private void OnAwayStateChanged(GameProperty property) 
    {
        AwayState newState = property.Get<AwayState>();
        // Only a fade toward full transparency is aborted, and only when the child becomes
        // available.
        if (newState == AwayState.Available && _alpha == 0f && _controlToken != null)
        {
            _controlToken.Abort = true;
        }
    }

    private void onComplete() 
    {
        _controlToken = null;
        AbstractGameProperties<GlobalProperties>.Deregister("ChildAwayState", OnAwayStateChanged);
    }
}

public static class Async
{
    public class ControlToken
    {
        public bool Abort { get; set; }
    }
}

public static class CanvasGroupExtensions
{
    public static IEnumerator FadeTo(
        this CanvasGroup group, float targetAlpha, float overTime, Action onComplete = null, Async.ControlToken externalControl = null)
    {
        float difference = targetAlpha - group.alpha;
        // Speed is alpha per second: fading from 1 to 0 over 0.5 seconds gives -2, about -0.033
        // per frame at 60 frames per second.
        float speed = difference / overTime;
        bool isFadingUp = difference > 0f;
        bool isFading = true;
        while (isFading)
        {
            // An abort leaves alpha where it stopped and skips onComplete.
            if (externalControl != null && externalControl.Abort)
            {
                yield break;
            }
            if (isFadingUp)
            {
                isFading = group.alpha < targetAlpha;
            }
            else
            {
                isFading = group.alpha > targetAlpha;
            }           
            // The step is still applied on the frame the target is found to be passed; the snap
            // after the loop corrects that overshoot.
            var inc = speed * Time.deltaTime;
            group.alpha += inc;
            yield return null;
        }
        group.alpha = targetAlpha;
        onComplete?.Invoke();
    }
}
