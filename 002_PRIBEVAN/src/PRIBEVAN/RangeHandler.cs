/*
 * A trigger that, on each enter or exit, sends an EnteredRange or ExitedRange packet to
 * _alertHierarchy and to the objects returned by GetSelfAndChildren. The packet carries the object
 * that moved and this handler. The filtering, tracking and command lists all come from
 * TriggerHandler.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    public class RangeHandler : TriggerHandler
    {
        [Space]

        [Header("Messaging")]
        [FormerlySerializedAs("_specificGameObject")]
        [SerializeField]
        private GameObject _alertHierarchy;
        
        public GameObject GetDispatchTarget()
        {
            return _alertHierarchy;
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// The base class calls this after the enter commands have run, so the packet follows their
        /// effects. The exit path in OnExit works the same way.
        /// </summary>
        protected override void OnEnter(GameObject gameObject)
        {
            var objects = GetDispatchTarget();

            var children = objects.GetSelfAndChildren(true);
            Message.DispatchPacketToMany<EnteredRange>(children, new EnteredRange(gameObject, this));
        }

        protected override void OnExit(GameObject gameObject)
        {
            var objects = GetDispatchTarget();

            var children = objects.GetSelfAndChildren(true);
            Message.DispatchPacketToMany<ExitedRange>(children, new ExitedRange(gameObject, this));
        }
    }
}
