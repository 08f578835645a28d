/*
 * Activates each GameObject in the stored sequence, in enumeration order; the sequence is read
 * only when the command runs, so its contents at that time decide what is enabled.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class EnableGameObjectsCommand : AbstractCommand
    {
        private IEnumerable<GameObject> _targets;
        public EnableGameObjectsCommand(IEnumerable<GameObject> targets) : base()
        {
            _targets = targets;
        }

        protected override void RunInternal()
        {
            foreach (GameObject LGameObject in _targets)
            {
                LGameObject.SetActive(true);
            }
        }
    }
}
