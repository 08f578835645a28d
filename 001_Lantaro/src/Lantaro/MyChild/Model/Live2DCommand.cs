/*
 * Offers four Live2D commands on this object, built from the Inspector fields: playing a motion,
 * setting a mood, setting a parameter and resetting parameters from a motion file.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild.Model
{
    public class Live2DCommand : AbstractCommandHandler
    {
        [Live2DMotion(ShowInContext = "Motion")]
        [FormerlySerializedAs("expressionValue")]
        [SerializeField]
        private string motionValue;

        [Live2DMood(ShowInContext = "Mood")]
        [SerializeField]
        private string moodValue;

        [Live2DParameter(ShowInContext = "Param")]
        [SerializeField]
        private string paramName;

        [Context(ShowInContext = "Param")]
        [SerializeField]
        private float paramValue;

        /// <summary>
        /// priority is an int, so the 0 to 5 range allows only whole steps; it is passed only to
        /// the play-motion command.
        /// </summary>
        [Range(0f, 5f)]
        [SerializeField]
        private int priority;

        public TextAsset motionFile;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commands = base.CreateCommandList();

            GameObject target = gameObject;
            // If no game object is available, only the inherited commands are returned and no
            // Live2D commands are added.
            if (target == null)
            {
                return commands;
            }

            commands.Add("Live2D/PlayMotion", new Live2DPlayMotionCommand(target, motionValue, priority));
            commands.Add("Live2D/SetMood", new Live2DSetMoodCommand(target, moodValue));
            commands.Add("Live2D/SetParam", new Live2DSetParamCommand(target, paramName, paramValue));
            commands.Add("Live2D/ResetParamsFromMotion", new Live2DResetParamsFromMotion(target, motionFile));

            return commands;
        }
    }
}
