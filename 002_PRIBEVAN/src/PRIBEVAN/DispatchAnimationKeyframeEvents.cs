/*
 * Turns named keyframe events into game events. Each public Fire method passes its names in order
 * through FireInternal, which drops them until the game is loaded. It then skips empty names and
 * names GameEventService will not fire. An accepted name is fired as a game event and then
 * dispatched as an AnimationKeyframe message to this object and its children.
 */
using PRIBEVAN.Events;

namespace PRIBEVAN
{
    public class DispatchAnimationKeyframeEvents : ManagedBehaviour
    {
        public void FireEvents(params System.String[] names)
        {
            foreach (var name in names)
            {
                FireInternal(name);
            }
        }

        void FireInternal(string name)
        {
            if (!IsGameLoaded)
            {
                return;
            }

            FireEventInternal(name);
        }

        void FireEventInternal(string name)
        {
            if (string.IsNullOrEmpty(name) || !GameEventService.CanFire(name))
            {
                return;
            }

            GameEventService.Fire(name, this);
            this.DispatchTargetted<PRIBEVAN.Events.AnimationKeyframe>(DispatchMode.SelfAndChildren, DispatchTargetting.This, name);
        }
        public void FireEvent(System.String name)
        {
            FireInternal(name);
        }
        public void FireMultiple(System.String name1, System.String name2)
        {
            FireInternal(name1);
            FireInternal(name2);
        }
        public void FireMany(System.String name1, System.String name2, System.String name3)
        {
            FireInternal(name1);
            FireInternal(name2);
            FireInternal(name3);
        }
        /// <summary>
        /// Each name is handled on its own, so an empty or unfireable one is skipped without
        /// stopping the others.
        /// </summary>
        public void FireAll(System.String name1, System.String name2, System.String name3, System.String name4, System.String name5)
        {
            FireInternal(name1);
            FireInternal(name2);
            FireInternal(name3);
            FireInternal(name4);
            FireInternal(name5);
        }
    }
}
