/*
 * Shows a panel and a progress bar for the duration of a load. Begin enables the panel and then
 * the bar, polling every 0.1 seconds until each finishes its enable transition; Finish disables
 * them in reverse order in the same way. Either component may be unassigned in Begin and Finish,
 * which then skip it.
 */
using System.Collections;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// LoadingBarView is a simple loading ProgressBar.
    ///
    /// It enables its visual components when loading begins and disables them when loading finishes.
    /// </summary>
    public class LoadingBarView : ManagedBehaviour, IloadingView
    {
        [SerializeField] private ProgressBar _progressBar;
        [SerializeField] private AbstractPanel _panel;
        
        /// <summary>
        /// Pulls both references from components on the same GameObject; a missing component leaves
        /// its field null.
        /// </summary>
        protected override void OnReset()
        {
            _progressBar = GetComponent<ProgressBar>();
            _panel = GetComponent<AbstractPanel>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }
        
        public IEnumerator Begin()
        {
            if (_panel)
            {
                _panel.Enable();
                while (_panel.IsChangingEnabledState())
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (_progressBar)
            {
                _progressBar.Enable();
                while (_progressBar.IsChangingEnabledState())
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        /// <summary>
        /// Sets the bar fill directly. Unlike Begin and Finish it does not check _progressBar, so
        /// it requires the bar to be assigned.
        /// </summary>
        public void Progress(float progress)
        {
            _progressBar.SetFill(progress);
        }

        public IEnumerator Finish()
        {
            if (_progressBar)
            {
                _progressBar.Disable();
                while (_progressBar.IsChangingEnabledState())
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            if (_panel)
            {
                _panel.Disable();
                while (_panel.IsChangingEnabledState())
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }

        }
    }
}
