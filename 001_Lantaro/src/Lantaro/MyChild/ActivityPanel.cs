/*
 * Named panel bound to one activity that shows or hides itself as the global "IsOnGoingActivity"
 * flag changes. It applies the current flag when the game loads and again on every change.
 */
using Lantaro.MyChild.Inventory;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace Lantaro.MyChild {
    public class ActivityPanel : AbstractNamedPanel {
        [Tooltip("If true, will disable itself whenever another activity has started (such as finding drawing, Hide And Seek")]
        public bool HideOnOtherStartedActivity;

        [Activity(AllowNull = true)]
        [SerializeField]
        private string _activity;

        [SerializeField]
        private Image _image;

        /// <summary>
        /// Only consulted when HideOnOtherStartedActivity is set; then the panel stays hidden while
        /// no activity is running.
        /// </summary>
        public bool ShowOnlyIfStarted;

        #region Properties and Getters
        public string Activity { get { return _activity; } set { _activity = value; } }
        #endregion

        #region Game events
        protected override void OnGameLoaded() {
            GlobalProperties.Register("IsOnGoingActivity", StartedActivityChanged);
            
            StartedActivityChanged(GlobalProperties.Instance["IsOnGoingActivity"]);
            
            // The base load handling runs only when this panel's own activity has not started.
            if(!Singleton<ActivityService>.Instance.IsActivityStarted(_activity)) {
                base.OnGameLoaded();
            }
        }
        #endregion

        /// <summary>
        /// With HideOnOtherStartedActivity off nothing changes. Otherwise: own activity started
        /// gives EnableInstant; another activity ongoing gives Disable; no activity gives Enable,
        /// or Disable when ShowOnlyIfStarted is set.
        /// </summary>
        private void StartedActivityChanged(GameProperty isOnGoingActivity) {
            if(!HideOnOtherStartedActivity) {
                return;
            }
            if(Singleton<ActivityService>.Instance.IsActivityStarted(_activity)) {
                EnableInstant();
            } else {
                if(!isOnGoingActivity.Get<bool>()) {
                    if(!ShowOnlyIfStarted) {
                        Enable();
                    } else {
                        Disable();
                    }
                } else {
                    Disable();
                }
            }
        }
    }
}
