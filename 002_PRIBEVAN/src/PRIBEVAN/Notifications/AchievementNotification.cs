/*
 * Notification for an achievement unlock. It looks up the named game event as an IAchievementEvent
 * and reads its unlocked achievement id. It then calls onComplete at once and ends without waiting
 * for a frame.
 */
using PRIBEVAN.Storage;
using System.Collections;

namespace PRIBEVAN.Notifications
{
    public class AchievementNotification : AbstractNotification<AchievementPanel>
    {
        public AchievementNotification()
        {
        }

        public override IEnumerator ShowNotification(AchievementPanel panel, string ruleName, System.Action<INotificationConfig> onComplete, CancellationToken token)
        {
            var achievementRule = GameRules<FrameworkRules>.GetAs<IGameEvent, IAchievementEvent>(ruleName, true);
            // Reading this id goes through AchievementService.LastUnlockedAchievement, which
            // throws if nothing has been unlocked.
            var achievementID   = achievementRule.UnlockedAchievementID;
            onComplete(this);
            yield break;
        }
    }
}
