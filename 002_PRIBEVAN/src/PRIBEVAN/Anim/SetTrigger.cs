/*
 * An animator state behaviour that sets one named trigger on its animator when its state is
 * entered or when it is left, as the serialized mode selects.
 */
using UnityEngine;

namespace PRIBEVAN.Anim
{
    public class SetTrigger : StateMachineBehaviour
    {
        [SerializeField] string _name;
        /// <summary>
        /// A mode value other than OnEnter or OnExit never fires the trigger.
        /// </summary>
        [SerializeField] SetDuring _mode;

        public override void OnStateEnter(Animator animator,
                                          AnimatorStateInfo stateInfo,
                                          int layerIndex)
        {
            if (_mode == SetDuring.OnEnter)
            {
                Set(animator, _name);
            }
        }

        public override void OnStateExit(Animator animator,
                                        AnimatorStateInfo stateInfo,
                                        int layerIndex)
        {
            if (_mode == SetDuring.OnExit)
            {
                Set(animator, _name);
            }
        }

        void Set(Animator animator, string name)
        {
            animator.SetTrigger(name);
        }
    }
}
