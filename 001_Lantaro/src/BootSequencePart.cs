using PRIBEVAN;
using UnityEngine;

/// <summary>
/// Inherit from this and add to a boot sequence.
/// After the StartSequence function, the system will 
/// wait until you trigger FinishSequence.
/// </summary>

public abstract class BootSequencePart : ManagedBehaviour
{
    public bool HasStarted { get; protected set; }
    public bool IsFinished { get; protected set; }

    public virtual void StartSequence()
    {
        HasStarted = true;
    }

    public virtual void FinishSequence()
    {
        IsFinished = true;
    }
}
