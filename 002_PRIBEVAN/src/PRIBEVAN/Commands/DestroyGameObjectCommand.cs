using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Command that destroys the target GameObject through Unity.
    /// </summary>
    public class DestroyGameObjectCommand : AbstractCommand
    {
        private readonly GameObject target;

        public DestroyGameObjectCommand(GameObject target) : base()
        {
            this.target = target;
        }

        protected override void RunInternal()
        {
            // Unity defers destruction until the end of the frame, so the object still exists for
            // the rest of this frame.
            GameObject.Destroy(this.target);
        }
    }
}
