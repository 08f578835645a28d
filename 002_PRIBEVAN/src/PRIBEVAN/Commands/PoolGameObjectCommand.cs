/*
 * Hands one GameObject to GameObjectPool.Recycle when run; the target is fixed at construction.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class PoolGameObjectCommand : AbstractCommand
    {
        private readonly GameObject poolTarget;

        public PoolGameObjectCommand(GameObject target) : base()
        {
            this.poolTarget = target;
        }

        protected override void RunInternal()
        {
            GameObjectPool.Recycle(this.poolTarget);
        }
    }
}
