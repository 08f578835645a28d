/*
 * Builds the named commands for a component tied to one activity type. Every instance gets a run
 * command and a remove-next command. Start and stop commands are added only when the configured
 * type names a rule in the MyChild rules that is a StartableActivity.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using System.Linq;
using PRIBEVAN.Events;
using Lantaro.MyChild.Model;
using UnityEngine;
using Activity = Lantaro.MyChild.Model.Activity;
namespace Lantaro.MyChild.Model
{
    public class ActivityCommand : AbstractCommandHandler
    {
        [SerializeField, Activity()]
        private string activityType;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> commands = base.CreateCommandList();

            // Dictionary.Add throws if the base list already holds one of these keys, so these
            // names must stay unique across the handler hierarchy.
            commands.Add("Activity", new RunActivityCommand(this.GameObject, this.activityType));
            commands.Add("RemoveNext", new RemoveNextActivityCommand(this.GameObject, this.activityType));

            // The checks run left to right, so an empty type, or one missing from the rules, never
            // reaches Get.
            if (!string.IsNullOrEmpty(this.activityType) && GameRules<MyChildRules>.Contains<Activity>(activityType) &&
                GameRules<MyChildRules>.Get<Activity>(activityType, false) is StartableActivity)
            {
                commands.Add("Start Activity", new StartActivityCommand(this.GameObject, this.activityType));
                commands.Add("Stop Activity", new StopActivityCommand(this.GameObject, this.activityType));
            }

            return commands;
        }
    }

}
