/*
 * Activity whose Run, after the base macros, changes to the navigation named by its Navigation
 * field.
 */
using PRIBEVAN;
using Lantaro.MyChild;

namespace Lantaro.MyChild.Model {
    public class NavigationActivity : Activity {
        public static void FillValues(NavigationActivity navActivity) {

        }

        public override void Run() {
            base.Run();
            GameRules.GetAs<INavigation, Navigation>(Navigation, false).ChangeToNavigation();
        }
    }
}
