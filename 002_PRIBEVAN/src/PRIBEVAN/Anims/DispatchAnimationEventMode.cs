/*
 * Chooses which game objects receive an animation event, from one object up to broadcast.
 */
using UnityEngine;

namespace PRIBEVAN.Anims
{
    public enum DispatchAnimationEventMode
    {
        GameObject,
        IncludeChildren,
        Parent,
        ParentAndChildren,
        Broadcast
    }
}
