/*
 * Exposes the Unity Behaviour that this object targets.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public interface ITargetComponent
    {
        Behaviour TargetComponent { get; }
    }
}
