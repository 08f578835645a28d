/*
 * An achievement rule whose priority, title and description keys and image are filled from JSON.
 * Unlocked state is kept outside the JSON, in _isUnlocked and in an InternalProperties entry named
 * after the achievement. Post-processing seeds that entry as false. When UnlockCallback reports
 * success, the entry is set to true and the AchievementUnlocked game event fires with the
 * AchievementService. An AchievementNotification is then queued on the AchievementPanel.
 */
using PRIBEVAN.Achievements;
using PRIBEVAN.Events;
using PRIBEVAN.Localisation;
using PRIBEVAN.Notifications;
using UnityEngine;
using Newtonsoft.Json;


namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Background class representing an achievement that could be unlocked on the server.
    /// </summary>
    public class Achievement : AbstractRule, IAchievement
    {
        /// <summary>
        /// Also used as the log category for this class.
        /// </summary>
        public const string Notification = "Achievement";
        private bool _isUnlocked;

        [JsonIgnore] // Ignored as we track this independent of Rule data
        private System.Action<IAchievement, bool> _onUnlocked;
        
        public Achievement()
        {
        }

        /// <summary>
        /// The private setters carry JsonProperty so that Json.NET can fill them while other code
        /// cannot.
        /// </summary>
        [JsonProperty]
        public int Priority { get; private set; }

        [JsonProperty]
        public string TitleKey       { get; private set; }
        
        [JsonProperty]
        public string DescriptionKey { get; private set; }
        
        [JsonProperty]
        public string Image          { get; private set; }
        
        // Setter allows this value to be overriden, but defaults to false
        [JsonIgnore] // Ignored as it isn't loaded from the JSON data.
        public bool IsUnlocked { get { return _isUnlocked; } internal set { _isUnlocked = value; } }

        protected override void OnProcess()
        {
            base.OnPreProcess();
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            // The presence check keeps an already stored true value from being reset when the rule
            // is processed again.
            if(!InternalProperties.Contains(Name))
                InternalProperties.AddInternal(Name, false);
        }
        
	    /// <summary>
	    /// Leaves state alone when the achievement is already unlocked or a callback is still
	    /// pending. Otherwise it marks the achievement unlocked locally.
	    /// </summary>
	    internal bool Unlock(System.Action<IAchievement, bool> onUnlocked)
	    {
		    if (IsUnlocked)
			    return false;
            
            if (_onUnlocked != null)
			    return false;

            IsUnlocked = true;
            return false;
        }
	    
        private bool UnlockRemotely(string ID, OnRemoteUnlock callback)
        {
            Log.Error(Notification, "Trying to unlock Achievement on unsupported platform");

            if (_onUnlocked != null)
            {   
                _onUnlocked(this, false);
            }

            _onUnlocked = null;

            return false;
        }

        private void InvokeRequestCallback(bool result)
        {
            _onUnlocked = null;
        }
        
        /// <summary>
        /// Matches the parameters of UnlockCallback: the unlock value, whether an error occurred,
        /// and the error text.
        /// </summary>
        delegate void OnRemoteUnlock(bool unlockValue, bool hasError, string error);
        
        private void Unlocked()
        {
            // The property is set before the event fires, so listeners that read it already see
            // true.
            InternalProperties.Set(Name, true);
			
            GameEventService.Fire(AchievementEvent.AchievementUnlockedKey, AchievementService.Instance);

            NotifyUnlocked();
        }
        
        private void NotifyUnlocked()
        {
            // The panel is found by type, which works because AchievementPanel registers itself by
            // type.
            Game.Find<AchievementPanel>().QueueNotification<AchievementNotification>(Name);
        }

        /// <summary>
        /// The error branch needs both hasError and a non-empty message. With hasError true and an
        /// empty error string, a true success still unlocks.
        /// </summary>
        public virtual void UnlockCallback(bool success, bool hasError, string error)
        {

            if (hasError && !string.IsNullOrEmpty(error))
            {
                Log.Error("ACHIEVEMENT", "Unable to unlock achievement " + Name + ". Callback returned error : " + error);
            }
            else {
                if (success)
                {
                    Unlocked();
                }
            }

        }

    }
}
