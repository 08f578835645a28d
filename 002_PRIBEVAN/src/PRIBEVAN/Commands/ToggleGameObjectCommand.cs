/*
 * Flips the base gameObject's own active flag; it reads activeSelf, so an object under an inactive
 * parent still flips.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class ToggleGameObjectCommand : AbstractCommand
    {
        public ToggleGameObjectCommand(GameObject target) : base(target)
        {
        }

        protected override void RunInternal()
        {
            this.gameObject.SetActive(!this.gameObject.activeSelf);
        }
    }
}
