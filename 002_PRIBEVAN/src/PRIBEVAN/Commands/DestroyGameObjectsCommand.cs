/*
 * Destroys each GameObject in the target sequence through GameObject.Destroy, enumerating it only
 * when the command runs; a list passed in is held by reference, so later edits to it are seen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class DestroyGameObjectsCommand : AbstractCommand
    {
        private IEnumerable<GameObject> _targets;
        public DestroyGameObjectsCommand(IEnumerable<GameObject> targets) : base()
        {
            _targets = targets;
        }

        protected override void RunInternal()
        {
            foreach (GameObject LGameObject in _targets)
            {
                GameObject.Destroy(LGameObject);
            }
        }
    }
}
