/*
 * Tracks each registered service and reports when all of them have finished setting up. Services
 * register through AddService, which clears the all-set-up flag and restarts the startup timer. A
 * coroutine started in OnAwake then polls each frame until no registered service is short of
 * Setup, logs one error if that takes over MaxStartupTime seconds, and fires OnAllServicesSetup.
 * The manager is itself a Service, so its own Start registers it in its own list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PRIBEVAN
{
    public class ServiceManager : Service<ServiceManager>
    {
        public const float MaxStartupTime = 10f;
        
        [NonSerialized]
        private readonly List<IService> _allServices = new List<IService>();

        [NonSerialized] 
        private bool _areServicesSetup;
        
        [NonSerialized]
        private bool _hasLoggedError;

        [NonSerialized]
        private Vector2 _scrollPos;
        
        [NonSerialized]
        private float _timeSinceServiceStartup;

        public Action<IService> OnSetupService;
        
        public Action OnAllServicesSetup;

        public bool AreServicesSetup()
        {
            return _areServicesSetup;
        }

        /// <summary>
        /// Starts as set up, so the monitor idles until the first AddService clears the flag.
        /// </summary>
        protected override void OnAwake()
        {
            _areServicesSetup = true;
            StartCoroutine(ServiceStartupMonitor());
        }

        public override void PreGameReset()
        {
            base.PreGameReset();
        }

        public override bool IsLoaded => base.IsLoaded;

        public override void PostGameReset()
        {
            base.PostGameReset();
            FinishedPulse = false;
        }

        /// <summary>
        /// The guard keeps OnAllServicesSetup to one call per round of registrations.
        /// </summary>
        private void FinishServiceMonitoring()
        {
            if (_areServicesSetup)
            {
                return;
            }
            
            _areServicesSetup = true;
            
            OnAllServicesSetup?.Invoke();
        }

        public bool FinishedPulse { get; set; }

        /// <summary>
        /// Any service not in the Setup state counts, so one in Asleep also keeps this true.
        /// </summary>
        public bool HasWakingServices()
        {
            int count = _allServices.Count;
            for (int i = 0; i < count; i++)
            {
                var service = _allServices[i];
                if (!service.IsSetup())
                {
                    return true;
                }
            }
            
            return false;
        }

        public string GetWakingServiceNames()
        {
            var builder = new StringBuilder();
            int count = _allServices.Count;
            for (int i = 0; i < count; i++)
            {
                var service = _allServices[i];
                if (!service.IsSetup())
                {
                    builder.Append(" ");
                    builder.Append(service.TypeName);
                }
            }

            return builder.ToString();
        }
        
        /// <summary>
        /// Example: a service registered at time 0 that finishes at 12 seconds gets one error
        /// logged after 10 seconds, and then the event fires. The extra frame and the recheck after
        /// the inner loop catch a service registered during that frame, which sends the loop back
        /// to waiting.
        /// </summary>
        private IEnumerator ServiceStartupMonitor()
        {
            while (true)
            {
                if (AreServicesSetup())
                {
                    yield return null;
                    continue;
                }
                
                while (HasWakingServices())
                {
                    _timeSinceServiceStartup += Time.deltaTime;
                    // _hasLoggedError limits the message to once per round; AddServiceInternal
                    // resets it.
                    if (_timeSinceServiceStartup > MaxStartupTime && !_hasLoggedError)
                    {
                        Log.Error("Services", $"Service startup is taking longer expected: {MaxStartupTime} seconds! Remaining services are: {GetWakingServiceNames()}");
                        _hasLoggedError = true;
                    }

                    yield return null;
                }
                
                yield return null;
                
                if (HasWakingServices())
                {
                    continue;
                }
                
                FinishServiceMonitoring();
            }
        }

        /// <summary>
        /// Duplicates are logged and ignored, so OnSetupService fires once per distinct service.
        /// </summary>
        public void AddService(IService service)
        {
            if (_allServices.Contains(service))
            {
                Log.Error("Service", "Service already exists");
                return;
            }
            
            AddServiceInternal(service);
        }

        public void RemoveService(IService service)
        {
            _allServices.Remove(service);
        }

        /// <summary>
        /// Resetting these three fields restarts monitoring, even after OnAllServicesSetup has
        /// already fired.
        /// </summary>
        private void AddServiceInternal(IService service)
        {
            _areServicesSetup          = false;
            _timeSinceServiceStartup = 0f;
            _hasLoggedError          = false;

            _allServices.Add(service);
            
            OnSetupService?.Invoke(service);
        }
    }
}
