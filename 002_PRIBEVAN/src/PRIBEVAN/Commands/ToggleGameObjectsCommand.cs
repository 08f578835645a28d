/*
 * Flips each target's own active flag; with A active and B inactive, one run leaves A inactive and
 * B active.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class ToggleGameObjectsCommand : AbstractCommand
    {
        private IEnumerable<GameObject> _targets;
        public ToggleGameObjectsCommand(IEnumerable<GameObject> targets) : base()
        {
            _targets = targets;
        }

        protected override void RunInternal()
        {
            foreach (GameObject LGameObject in _targets)
            {
                LGameObject.SetActive(!LGameObject.activeSelf);
            }
        }
    }
}
