/*
 * Reacts to newly added traits by raising two UnityEvents, but only for traits that influence the
 * Happy character mode.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class HappyTraitListener : TraitListener
    {
        public UnityEvent PreHappyTraitAdded = new UnityEvent();
        public UnityEvent OnHappyTraitAdded = new UnityEvent();

        protected override void OnTraitAdded(Trait newTrait)
        {
            if (!newTrait.HasInfluence(CharacterMode.Happy))
                return;

            // PreHappyTraitAdded always fires before OnHappyTraitAdded, so its listeners run
            // first.
            if (PreHappyTraitAdded != null)
                PreHappyTraitAdded.Invoke();

            if (OnHappyTraitAdded != null)
                OnHappyTraitAdded.Invoke();
        }
    }
}
