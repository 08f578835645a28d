using UnityEngine;
using DG.Tweening;

public class DotTweenTest : MonoBehaviour
{
    //Create two GameObjects and assign one of them to this slot to rotate them. They're the hands.
    public GameObject BigHand, littleHand;

    private Vector3 startRotation;

    //Now the sequence itself.
    private Sequence sequence;
    private Tweener tweener;
    public Sequence tweenSequence;
    public Tweener tweenerTween;

    //In this case, these are the "Objects" that would play other tweens. You'll need to name them after what you plan to animate.
    private Tweener bigHandTween;
    private Tweener littleHandTween;

    //This is something nice to have for easy access to animation properties.
    [Header("Buttons")]
    public bool reset;

    public bool startRestart;

    public float duration = 2;

    public int HoursPassed = 10;

    /// <summary>
    /// Builds the clock: the big hand turns once per hour for HoursPassed hours, the little hand
    /// turns 30 degrees per hour over the same total time.
    /// </summary>
    public void StartClock()
    {
        DOTween.Init(true, true, LogBehaviour.Verbose);

        //Instantiate the two tweeners with what we want to rotate and how.
        bigHandTween = BigHand.transform.DORotate(new Vector3(0, 0, -360), duration / HoursPassed, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(HoursPassed, LoopType.Restart)
            .SetAutoKill(false);


        // Duration() here includes the loops, so the little hand spans the whole run; with
        // HoursPassed 10 it adds -300 degrees.
        littleHandTween = littleHand.transform.DORotate(new Vector3(0, 0, -30 * HoursPassed), bigHandTween.Duration(), RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear);

        //Join both tweens in a sequence so they play together.
        sequence = DOTween.Sequence();
        // AutoKill is off so the sequence survives completion and can still be rewound from
        // Update.
        sequence.Append(bigHandTween).Join(littleHandTween).SetAutoKill(false);
    }


    void Update()
    {
        // Inspector bools act as buttons: each is cleared on the frame it is seen so the action
        // runs once.
        if (reset)
        {
            reset = false;
            // Needs StartClock to have run first, otherwise sequence is null.
            sequence.SmoothRewind(); //This is another way to just get it back where it should be.
        }

        if (startRestart)
        {
            startRestart = false;
            // Rewind first so the hands return to their start angles before new tweens add
            // rotation on top.
            sequence.Rewind();

            // Rebuilt so changes to duration or HoursPassed in the inspector take effect.
            bigHandTween = BigHand.transform.DORotate(new Vector3(0, 0, -360), duration / HoursPassed, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear)
                .SetLoops(HoursPassed, LoopType.Restart);


            littleHandTween = littleHand.transform.DORotate(new Vector3(0, 0, -30 * HoursPassed), bigHandTween.Duration(), RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear);

            sequence = DOTween.Sequence();
            sequence.SetAutoKill(false);
            sequence.Append(bigHandTween).Join(littleHandTween);
        }
    }
}
