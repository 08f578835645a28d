/*
 * Treats a list of named navigation rules as one unit. Unlock and Lock are forwarded to every
 * member, and IsUnlocked reports true only when each member's own navigation property is true. The
 * member names come from JSON. OnInitialise turns a missing list into an empty one, and
 * OnPostProcess resolves each name through MyChildRules, so Navigations can be used only after
 * post-processing.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class GroupedNavigation : AbstractRule, INavigation
    {
        [JsonProperty] public List<string> NavigationNames;

        [JsonIgnore] public List<Navigation> Navigations;

        public static GroupedNavigation Create(string name, List<string> navigationNames)
        {
            return new GroupedNavigation
            {
                Name = name,
                NavigationNames = navigationNames
            };
        }

        public void Unlock()
        {
            foreach (var navigation in Navigations)
            {
                navigation.Unlock();
            }
        }

        /// <summary>
        /// Reads each member's property directly, so a member's parent navigation is never
        /// consulted. An empty group counts as unlocked.
        /// </summary>
        public bool IsUnlocked()
        {
            foreach (var navigation in Navigations)
            {
                if (!navigation.NavigationProperty.Get<bool>())
                {
                    return false;
                }
            }

            return true;
        }

        public void Lock()
        {
            foreach (var navigation in Navigations)
            {
                navigation.Lock();
            }
        }

        protected override void OnInitialise()
        {
            if (NavigationNames == null)
            {
                NavigationNames = new List<string>();
            }
        }

        protected override void OnPostProcess()
        {
            Navigations = new List<Navigation>();
            foreach (var n in NavigationNames)
            {
                Navigations.Add(GameRules<MyChildRules>.Get<INavigation>(n, false) as Navigation);
            }
        }
    }
}
