/*
 * Modal panel that registers itself with Game by type and by name when it registers.
 */
namespace PRIBEVAN.Notifications
{
    public class AchievementPanel : AbstractModalPanel
    {
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this, false);
            Game.RegisterByName(this, false);
        }
    }
}
