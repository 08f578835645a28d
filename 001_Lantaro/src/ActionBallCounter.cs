/*
 * Counts how often the animator newly enters the BallBackward state, checking once every 0.25
 * seconds rather than every frame. When the count reaches numberofPlayBeforeReset it marks today's
 * ball play in global properties, shows ballInactive, hides its own parent, fires the bottom-panel
 * UI event, clears GameManager's ball flag and raises FinishedPlaying. OnEnable resets the count
 * and the timer.
 */
using UnityEngine;
using PRIBEVAN;
using Lantaro.MyChild;

public class ActionBallCounter : MonoBehaviour
{
    public Animator animator;
    public GameObject ballInactive;

    private int _currentNumber = 0;
    public int numberofPlayBeforeReset = 2;

    private bool prevAnimation = false;
    private float currentTime = 0f;
    private float interval = 0.25f;

    public UnityEngine.Events.UnityEvent FinishedPlaying = new UnityEngine.Events.UnityEvent();

    private void OnEnable()
    {
        _currentNumber = 0;
        currentTime = 0;

        GameManager.SetIsBallBeingPlayedWith(true);
    }

    void Update()
    {

        // Once the limit is reached, Update does nothing more until OnEnable resets the count.
        if(_currentNumber >= numberofPlayBeforeReset)
        {
            return;
        }

        if(currentTime < interval)
        {
            currentTime += Time.deltaTime;
            return;
        }

        currentTime = 0;

        // Counts only a new entry. With polls 0.25 s apart, a BallBackward state lasting three
        // polls adds one, because prevAnimation is already true after the first of them.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("BallBackward") && prevAnimation == false)
        {
            _currentNumber++;
        }

        if (_currentNumber == numberofPlayBeforeReset)
        {
            if (PRIBEVAN.GlobalProperties.Get<bool>("Today/HasPlayedBall") == false)
            {
                PRIBEVAN.GlobalProperties.Set<bool>("Today/HasPlayedBall", true);
            }

            ballInactive.SetActive(true);
            transform.parent.gameObject.SetActive(false);

            PRIBEVAN.GameEventService.Fire("UIPanel/ShowBottomPanel");
            GameManager.SetIsBallBeingPlayedWith(false);

            this.FinishedPlaying.Invoke();
        }

        prevAnimation = animator.GetCurrentAnimatorStateInfo(0).IsName("BallBackward") ? true : false;

    }
}
