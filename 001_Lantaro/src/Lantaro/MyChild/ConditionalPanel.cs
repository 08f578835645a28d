/*
 * Setup is deferred one frame through a GameManager coroutine; then the base load runs, the
 * property is checked to exist, a condition is built unless the operator is None, and the panel
 * reacts to every change of the property and once to its current value.
 */
using PRIBEVAN;
using UnityEngine;
using System.Collections;

namespace Lantaro.MyChild {
    /// <summary>
    /// Enables and disables itself depending on a GameProperty and an optional comparer
    /// </summary>
    public class ConditionalPanel : AbstractNamedPanel {
        #region Variables
        [MenuMethod("Refresh")]
        [GlobalProperty]
        [SerializeField]
        [Space]
        private string _propertyName;

        [SerializeField]
        private ConditionalOperator _condition;
        [SerializeField]
        private GamePropertyConditionalValue _is;

        /// <summary>
        /// Stays null when _condition is None; Evaluate then receives null.
        /// </summary>
        private GamePropertyCondition _conditional;
        #endregion

        #region Game events
        protected override void OnGameLoaded() {
            Singleton<GameManager>.Instance.StartCoroutine (DelayedOnGameLoaded());
        }

        private IEnumerator DelayedOnGameLoaded() {
            yield return null;
            base.OnGameLoaded();

            // A missing property logs and stops after the base load, so no listener is registered.
            if(!GlobalProperties.Contains(_propertyName)) {
                Log.Error("Panel", "ConditionalPanel " + Name + " has invalid property " + _propertyName);
                yield break;
            }
            if(_condition != ConditionalOperator.None) {
                _conditional = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, _is);
            }

            GlobalProperties.Register(_propertyName, PropertyChanged);

            PropertyChanged(GlobalProperties.Instance[_propertyName]);
        }
        #endregion

        private void PropertyChanged(GameProperty arg0) {
            ConditionsUpdated();
        }

        private void ConditionsUpdated() {
            // Enables on a passing evaluation and disables otherwise, each time the property
            // changes.
            if(GlobalProperties.Evaluate(_propertyName, _conditional)) {
                this.Enable();
            } else {
                this.Disable();
            }
        }
    }
}
