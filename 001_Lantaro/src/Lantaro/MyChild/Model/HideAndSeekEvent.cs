/*
 * Starts or stops a hide-and-seek round, depending on Starting. Starting picks a random scene name
 * from the HideAndSeek grouped navigation rule and stores it in the HideAndSeekNavigation global
 * property. It then queues the start dialogue event. Stopping clears that property to an empty
 * string and queues the stop dialogue event.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Model;

namespace Lantaro.MyChild.Model
{    public class HideAndSeekEvent : ObserveableGameEvent<IHideAndSeekEvent>, IHideAndSeekEvent
    {
        public bool Starting { get; set; }

        protected override bool InvokeInternal()
        {
            Log.Error("Firing hide and seek!!!!!");
            Log.Error("Invoking hide and seek");
            if (Starting)
            {
                GroupedNavigation gn = GameRules<MyChildRules>.GetAs<INavigation, GroupedNavigation>("HideAndSeek", true);
                List<String> test = gn.Navigations.Select(t => t.SceneName).ToList();
                // The integer overload of Random.Range excludes the upper bound, so the index runs
                // from 0 to Count-1; three navigations give 0, 1 or 2.
                int rando = UnityEngine.Random.Range(0, test.Count);
                string hideAndSeekNav = test[rando];
                Log.Error("Firing hide and seek");
                AbstractGameProperties<GlobalProperties>.Set("HideAndSeekNavigation", hideAndSeekNav);
                GameEventService.FireASAP("ActivityDialogue@HideAndSeekStart", Singleton<GameEventService>.Instance, null);
            }
            else
            {
                Log.Error("Firing hide and seek");
                AbstractGameProperties<GlobalProperties>.Set("HideAndSeekNavigation", string.Empty);
                // The callback receives the fired event's name and only logs it.
                GameEventService.FireASAP("ActivityDialogue@HideAndSeekStop", Singleton<GameEventService>.Instance, (eventName) =>
                {
                    UnityEngine.Debug.LogError("Fired event: " + eventName);
                });
            }

            return base.InvokeInternal();
        }
    }
}
