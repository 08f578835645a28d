/*
 * Gives a singleton behaviour a startup lifecycle driven by a Unity coroutine. Start marks it
 * Waking, registers it with the ServiceManager, runs the overridable Setup coroutine to its end,
 * then marks it Setup and calls OnSetup. IsAvailable is true only once that state is reached.
 * OnDestroy unregisters it if a manager still exists.
 */
using System.Collections;
using UnityEngine;

namespace PRIBEVAN
{
    public class Service<T> : Singleton<T>, IService where T : ManagedBehaviour, ISingleton
    {
        [System.NonSerialized]
        private ServiceState _state;
        
        public ServiceState State
        {
            get
            {
                return _state;
            }
            
            private set
            {
                _state = value;
            }
        }

        [System.NonSerialized]
        protected bool _isWaking;

        public bool IsSetup()
        {
            return State == ServiceState.Setup;
        }
        
        public bool IsWaking()
        {
            return State == ServiceState.Waking;
        }

        public bool IsAsleep()
        {
            return State == ServiceState.Asleep;
        }

        protected override bool IsAvailable()
        {
            return IsSetup();
        }
        
        protected virtual void OnSetup(){}

        /// <summary>
        /// Runs as a coroutine because Unity accepts an IEnumerator Start. When no manager exists
        /// yet, it waits a single frame before registering.
        /// </summary>
        protected IEnumerator Start()
        {
            base.Start();
            
            State = ServiceState.Waking;

            if (!ServiceManager.HasInstance())
            {
                yield return null;
            }
            
            ServiceManager.Instance.AddService(this);
            
            yield return StartCoroutine(Setup());
            
            State = ServiceState.Setup;
            
            OnSetup();
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            if (ServiceManager.HasInstance())
            {
                ServiceManager.Instance.RemoveService(this);
            }
        }
        
        /// <summary>
        /// Subclasses override this to work across frames; Start waits for it to finish before
        /// setting the state to Setup.
        /// </summary>
        public virtual IEnumerator Setup()
        {
            yield break;
        }
    }
}
