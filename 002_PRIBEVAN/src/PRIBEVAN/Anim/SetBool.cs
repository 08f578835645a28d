/*
 * An animator state behaviour that writes one fixed bool parameter on its animator, either when
 * the state is entered or when it is left, as chosen by the serialized mode.
 */
using UnityEngine;

namespace PRIBEVAN.Anim
{
    public class SetBool : StateMachineBehaviour
    {
        [SerializeField] string _name;
        [SerializeField] bool _value;
        /// <summary>
        /// A mode value other than OnEnter or OnExit never sets the parameter.
        /// </summary>
        [SerializeField] SetDuring _mode;

        public override void OnStateEnter(Animator animator,
                                          AnimatorStateInfo stateInfo,
                                          int layerIndex)
        {
            if (_mode == SetDuring.OnEnter)
            {
                Set(animator, _name, _value);
            }
        }

        public override void OnStateExit(Animator animator,
                                        AnimatorStateInfo stateInfo,
                                        int layerIndex)
        {
            if (_mode == SetDuring.OnExit)
            {
                Set(animator, _name, _value);
            }
        }

        void Set(Animator animator, string name, bool value)
        {
            animator.SetBool(name, value);
        }
    }
}
