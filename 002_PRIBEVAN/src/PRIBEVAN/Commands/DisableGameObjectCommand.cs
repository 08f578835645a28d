/*
 * Deactivates a GameObject; the constructor hands its target only to the base class, and
 * RunInternal acts on the base's gameObject.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class DisableGameObjectCommand : AbstractTriggerableCommand
    {
        public DisableGameObjectCommand(GameObject target) : base(target)
        {
        }

        protected override void RunInternal()
        {
            this.gameObject.SetActive(false);
        }
    }
}
