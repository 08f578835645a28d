using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Command that destroys this command's GameObject through Unity.
    /// </summary>
    public class DestroyGameObjectCommand : AbstractCommand
    {
        public DestroyGameObjectCommand(GameObject target) : base()
        {
        }

        protected override void RunInternal()
        {
            // Unity defers destruction until the end of the frame, so the object still exists for
            // the rest of this frame.
            GameObject.Destroy(this.gameObject);
        }
    }
}
