/*
 * Runs a list of BootSequencePart components one at a time once StartBootSequence is called,
 * driving them from Update, and fires OnFinishedBootSequence after the list empties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class BootSequence : MonoBehaviour
{
    public List<BootSequencePart> BootSequenceParts = new List<BootSequencePart>();
    public UnityEvent OnFinishedBootSequence = new UnityEvent();

    private bool _hasStartedBoolSequence = false;

    [ContextMenu("Start Sequence")]
    public void StartBootSequence()
    {
        _hasStartedBoolSequence = true;
    }

    private void Update()
    {
        if (!_hasStartedBoolSequence)
            return;

        if (BootSequenceParts.Count == 0)
        {
            // Disabling the component stops Update, so the finished event fires once.
            enabled = false;
            OnFinishedBootSequence?.Invoke();
            return;
        }

        if (BootSequenceParts[0] == null)
        {
            BootSequenceParts.RemoveAt(0);
            return;
        }

        // Each frame takes at most one step: start the head part, or drop it once it reports
        // finished, so the next part starts a frame later at the earliest.
        var part = BootSequenceParts[0];
        if (!part.HasStarted)
            part.StartSequence();
        else if (part.IsFinished)
        {
            BootSequenceParts.RemoveAt(0);
        }
    }
}
