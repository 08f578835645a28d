using DialogueModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN.Events;
using Lantaro.MyChild.Model;
using Model;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Class for creating character events which include
    /// motions, emotions and updating of parameters in Live2D
    /// </summary>
    public class CharacterGameEvent : GameEvent
    {
        /// <summary>
        /// The avatar the event corresponds to, 
        /// can support multiple avatars in the future
        /// </summary>
        public String Avatar { get; set; }
        
        /// <summary>
        /// Whether it should wait for new scene to start up
        /// </summary>
        public bool WaitForSceneChange { get; set; }
               
        /// <summary>
        /// What type of event is this, 
        /// only General is available at the moment
        /// </summary>
        public CharacterGameEventType EventType { get; set; }

        /// <summary>
        /// What emotion/avatar expression to use
        /// </summary>
        public String Emotion { get; set; }
        
        /// <summary>
        /// Read from Live2D Dictionary Mapping
        /// </summary>
        public String Motion { get; set; }

        /// <summary>
        /// A list of parameters which should be used to update the 
        /// Live2D model. 
        /// The first string is the parameter key (Defined in 
        /// Live2DDictionaryMapping) the second is the parameter value.
        /// </summary>
        public Dictionary<string, float> SetParams { get; set; }

        protected override void OnPreProcess()
        {
        }

        protected override void OnProcess()
        {
        }

        protected override void OnPostProcess()
        {
        }

        protected override bool InvokeInternal()
        {
           // With waiting enabled, nothing is applied now; the parameters are applied after the
           // next "Utility/PostChangeScene" event and invocation still reports success.
           if(WaitForSceneChange)
            {
                GameEventService.AddListener("Utility/PostChangeScene", this.PostChangeScene);
                return true;
            }
           // Missing manager, controller or parameter map is treated as a failed invocation.
           if(Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null     || this.SetParams == null)
            {
                Log.Error("Live2D", "Can't get manager... or params...");
                return false;
            }
            LAppModel Live2DModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();

            if (Live2DModel == null)
            {
                Log.Error("Live2D", "Live2D model could not be found. Could not invoke Live2D event: '" + Name + "'");
                return false;
            }

            // Keys missing from the Live2D mapping are ignored, so a misspelled key fails
            // silently.
            foreach (KeyValuePair<string, float> value in SetParams)
            {
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(value.Key))
                {
                    continue;
                }
                float floatValue = value.Value;
                Live2DModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[value.Key], floatValue);
            }

            // Known event types succeed without further work; any other value makes the invocation
            // fail after the parameters have already been applied.
            switch (this.EventType)
            {
                case CharacterGameEventType.General:
                    break;
                case CharacterGameEventType.Emotion:
                    break;
                case CharacterGameEventType.Motion:
                    break;
                case CharacterGameEventType.MotionAndEmotion:
                    break;
                default:
                    Log.Error("CharacterGameEvent", "No implementation for invocation of character event '" + this.EventType + "'");
                    return false;
            }
            return true;

        }
        /// <summary>
        /// One-shot handler that applies the stored parameters once the new scene exists.
        /// </summary>
        private void PostChangeScene()
        {
            // The listener is removed first, so this runs only once for each wait, even when it
            // exits early.
            GameEventService.RemoveListener("Utility/PostChangeScene", this.PostChangeScene);


           if(Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null     || this.SetParams == null)
            {
                Log.Error("Live2D", "Can't get manager... or params...");
                return;
            }
            LAppModel Live2DModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();

            if (Live2DModel == null)
            {
                Log.Error("Live2D", "Live2D model could not be found. Could not invoke Live2D event: '" + Name + "'");
                return;
            }

            foreach (KeyValuePair<string, float> value in SetParams)
            {
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(value.Key))
                {
                    continue;
                }
                float floatValue = value.Value;
                Live2DModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[value.Key], floatValue);
            }
            // Update is called here so that the new values take effect straight after the scene
            // change.
            Live2DModel.Update();
        }


    }
}
