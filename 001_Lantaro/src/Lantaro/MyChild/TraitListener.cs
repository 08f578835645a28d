/*
 * Base for components that react when a CharacterMoodMatrix adds a trait. OnStart subscribes
 * OnTraitAdded, so _characterMoodMatrix must be assigned before then.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    public abstract class TraitListener : ManagedBehaviour
    {
        [SerializeField]
        protected CharacterMoodMatrix _characterMoodMatrix;

        protected override void OnStart()
        {
            base.OnStart();

            _characterMoodMatrix.OnNewTraitAdded.AddListener(OnTraitAdded);
        }

        protected abstract void OnTraitAdded(Trait newTrait);
    }
}
