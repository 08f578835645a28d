using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// A room's navigation buttons, as the room scenes hold them: one to each room its navigation rule leads to
    /// (its parent room, its sub-rooms, and from a top-level room the other top-level rooms). A button sits in
    /// a panel of its own, which the button switches off while that room is locked, runs the room's GoTo activity
    /// and carries a NavigationIndicator whose glow shows the route the navigation service computes. A button is
    /// named by its room and destination ("LivingRoomToBedroom"), as rooms stay loaded beside each other.
    /// </summary>
    public sealed partial class Scenes
    {
        /// <summary>The rooms with nothing to do in them but their navigation buttons.</summary>
        static readonly string[] PlainRooms = { "Kitchen", "Bathroom", "BedroomBed", "Outside", "Work", "School", "SchoolRoad", "SchoolYard", "Outside2", "Train" };

        void RegisterRooms()
        {
            foreach (var name in PlainRooms) SceneManager.RegisterSceneBuilder("Locations/" + name, _ => Open(Room(name)));
        }

        static void NavigationButtons(GameObject room, string sceneName)
        {
            var rooms = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(false);
            var here = rooms.FirstOrDefault(n => n.SceneName == sceneName);
            if (here == null) return;
            var goTos = GameRules<MyChildRules>.GetAs<Activity, NavigationActivity>(false);
            foreach (var to in rooms.Where(n => n != here && (n.Name == here.ParentNavigationName || n.ParentNavigationName == here.Name
                                                             || here.ParentNavigationName == "" && n.ParentNavigationName == "")))
            {
                var goTo = goTos.FirstOrDefault(a => a.Navigation == to.Name);
                if (goTo == null) continue;
                var panel = Panel<BasicPanel>(room, sceneName + "To" + to.SceneName + "Panel");
                var button = Button<NavigationButton>(panel.gameObject, sceneName + "To" + to.SceneName);
                Inspector.Set(button, "_button", button.GetComponent<Button>());
                Inspector.Set(button, "_panel", panel);
                Inspector.Set(button, "_scene", "Locations/" + to.SceneName);
                Inspector.Set(button, "activityRule", goTo.Name);
                var indicator = button.gameObject.AddComponent<NavigationIndicator>();
                Inspector.Set(indicator, "_activityType", goTo.Name);
                Inspector.Set(indicator, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
                indicator.navigationButton = button;
                indicator.images = new List<Image>();
                indicator.Glow = Child(button.gameObject, "Glow");
            }
        }
    }
}
