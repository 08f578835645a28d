using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Command that returns this command's GameObject to GameObjectPool.
    /// </summary>
    public class PoolGameObjectCommand : AbstractCommand
    {
        public PoolGameObjectCommand(GameObject target) : base()
        {
        }

        protected override void RunInternal()
        {
            GameObjectPool.Recycle(this.gameObject);
        }
    }
}
