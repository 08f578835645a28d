/*
 * A panel that disables itself a set time after it starts and after each completed enable. At most
 * one countdown runs: starting a new one stops the old one, and OnDisabling stops any pending one.
 */
using PRIBEVAN;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TimedSelfDisablePanel : BasicPanel
    {
        Coroutine _disableCoroutine;

        [SerializeField]
        float _delayBeforeDisable = 2.5f;

        protected override void OnStart()
        {
            base.OnStart();

            StartSelfDisableCourutine();
        }

        public override void OnEnabledCompleted()
        {
            base.OnEnabledCompleted();

            StartSelfDisableCourutine();

        }


        void StartSelfDisableCourutine()
        {
            if (_disableCoroutine != null)
            {
                // An existing countdown is stopped, after a warning, and restarted from zero.
                Log.Warn(LogCategories.Panel, "TimeSelfDisablePanel " + name + " already has coroutine going for ");
                StopCoroutine(_disableCoroutine);
            }

            _disableCoroutine = StartCoroutine(DisableAfterDelay());
        }

        void DisableCourutineEarly()
        {
            if (_disableCoroutine != null)
            {
                StopCoroutine(_disableCoroutine);

                _disableCoroutine = null;
            }
        }

        protected override void OnDisabling()
        {
            base.OnDisabling();

            DisableCourutineEarly();
        }

        IEnumerator DisableAfterDelay()
        {
            yield return new WaitForSeconds(_delayBeforeDisable);
            Disable();

            // Clears the handle so the next start does not treat this finished countdown as still
            // running.
            _disableCoroutine = null;
        }

    
    }
}
