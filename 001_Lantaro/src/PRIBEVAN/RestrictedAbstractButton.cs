using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A button that only runs while none of its restriction events can fire, as a
    /// RestrictionsHandler does for commands.
    /// </summary>
    public abstract class RestrictedAbstractButton : AbstractButton
    {
        [Header("Restrictions")]
        [GameEvent(Matching = "Restriction/")]
        [SerializeField]
        protected List<string> _restrictions = new List<string>();

        /// <summary>
        /// The first restriction event that can fire is fired and blocks the run, so at most one
        /// restriction event fires per attempt.
        /// </summary>
        public virtual bool CanRun()
        {
            foreach (var eventName in _restrictions)
            {
                if (GameEventService.CanFire(eventName))
                {
                    GameEventService.Fire(eventName, this);
                    return false;
                }
            }
            return true;
        }
    }
}
