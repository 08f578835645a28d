/*
 * Two commands that call EnableAllButtons or DisableAllButtons on the NavigationPanel found
 * through Game.Find; each can run only while such a panel can be found.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class EnableNavigationCommand : AbstractCommand
    {
        /// <summary>
        /// The target argument is ignored and null is passed to the base, because the panel is
        /// looked up each time instead.
        /// </summary>
        public EnableNavigationCommand(object target) : base(null)
        {

        }

        protected override bool CanRun()
        {
            return Game.Find<NavigationPanel>() != null;
        }

        protected override void RunInternal()
        {
            Game.Find<NavigationPanel>().EnableAllButtons();
        }
    }

    public class DisableNavigationCommand : AbstractCommand
    {
        public DisableNavigationCommand(object target) : base(null)
        {

        }

        protected override bool CanRun()
        {
            return Game.Find<NavigationPanel>() != null;
        }

        protected override void RunInternal()
        {
            Game.Find<NavigationPanel>().DisableAllButtons();
        }
    }
}
