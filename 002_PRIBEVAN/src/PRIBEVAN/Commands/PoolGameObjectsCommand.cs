/*
 * Hands each GameObject in the stored sequence to GameObjectPool.Recycle, in enumeration order;
 * the sequence is read only when the command runs.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class PoolGameObjectsCommand : AbstractCommand
    {
        private IEnumerable<GameObject> _targets;
        public PoolGameObjectsCommand(IEnumerable<GameObject> targets) : base()
        {
            _targets = targets;
        }

        protected override void RunInternal()
        {
            foreach (GameObject LGameObject in _targets)
            {
                GameObjectPool.Recycle(LGameObject);
            }
        }
    }
}
