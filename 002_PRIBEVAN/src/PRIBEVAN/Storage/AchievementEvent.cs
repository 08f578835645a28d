/*
 * The game event named AchievementUnlocked. It reports the AchievementService's most recently
 * unlocked achievement and refuses to invoke until that service is set up.
 */
using PRIBEVAN.Achievements;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using Newtonsoft.Json;


namespace PRIBEVAN.Storage
{
    public class AchievementEvent : ObserveableGameEvent<IAchievementEvent>, IAchievementEvent
    {
        public const string AchievementUnlockedKey = "AchievementUnlocked";

        [JsonIgnore]
        public string UnlockedAchievementID
        {
            // Read at access time, so the value always reflects the latest unlock rather than the
            // one that fired the event.
            get { return AchievementService.Instance.LastUnlockedAchievement.Name; }
        }

        [JsonIgnore]
        public IAchievement UnlockedAchievement
        {
            get { return AchievementService.Instance.LastUnlockedAchievement; }
        }
        
        protected override void OnInitialise()
        {
            // Giving the event this fixed name lets GameEventService.Fire with
            // AchievementUnlockedKey reach it.
            Name = AchievementUnlockedKey;
        }

        public override bool CanInvoke()
        {
            // Blocks invocation before the service is set up, so handlers never run before it is
            // ready.
            if (!AchievementService.Instance.IsSetup())
            {
                return false;
            }
            
            return base.CanInvoke();
        }
    }
}
