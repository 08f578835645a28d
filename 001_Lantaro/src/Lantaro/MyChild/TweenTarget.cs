/*
 * Managed behaviour with a unique serialized name that registers itself with Game under that name
 * on start.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Lantaro.MyChild {
    public class TweenTarget : PRIBEVAN.ManagedBehaviour, INamed {

        #region Variables

        [PRIBEVAN.UniquelyNamed(typeof(TweenTarget))]
        [SerializeField]
        protected string _name;
        /// <summary>
        /// Renaming at runtime always throws; the name comes only from the serialized field.
        /// </summary>
        public string Name { get { return _name; } set { throw new System.InvalidOperationException("Cant rename this name through code"); } }
        #endregion

        protected override void OnStart() {
            base.OnStart();
            Game.RegisterByName(this, false);
        }
    }
}
