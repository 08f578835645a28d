/*
 * Describes a scheduled dialogue by a resource file and a sequence in it, and hands itself to
 * DialogueService when invoked. OnPreProcess fills blank fields. CanInvoke rejects blank fields
 * and otherwise defers to the service's readiness check. OnProcess loads the text asset from
 * Resources, and InvokeInternal queues the event only if that asset was found.
 */
using UnityEngine;
using PRIBEVAN.Events;
using Newtonsoft.Json;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    // Dialogue events
    // ~~~~~~~~~~~~~~~~
    //
    // Dialogue events are created when the game wants to start dialogue at a specific time.
    //
    public class DialogueGameEvent : ObserveableGameEvent<IDialogueGameEvent>, IDialogueGameEvent
    {
        /// <summary>
        /// Required.Always makes Json.NET fail deserialization when this key is missing or null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string File { get; set; }
        [JsonProperty(Required = Required.Always)]
        public string Sequence { get; set; }

        public int DialogueDelay { get; set; }

        [JsonIgnore]
        public TextAsset Text { get; private set; }


        protected override void OnPreProcess()
        {
            if (string.IsNullOrEmpty(File))
            { File = Undefined; }
            if (string.IsNullOrEmpty(Sequence))
            { Sequence = Undefined; }
        }


        public override bool CanInvoke()
        {
            if (string.IsNullOrEmpty(File))
            {
                Log.Error("Dialogue", "Dialogue file is not specified in the DialogueGameEvent: '" + Name + "'");
                return false;
            }
            if (string.IsNullOrEmpty(Sequence))
            {
                Log.Error("Dialogue", "Dialogue sequence is not specified in the DialogueGameEvent: '" + Name + "'");
                return false;
            }

            var result = Singleton<DialogueService>.Instance.CanRunImmediately();

            return result;
        }

        protected override void OnProcess()
        {
            // File is a Resources path; Load returns null when no asset exists there, and
            // InvokeInternal checks for that.
            Text = Resources.Load<TextAsset>(File);

            // Error if the dialogue does not exist in the specified file.
            Log.ErrorIf("Dialogue", Text == null, "Dialogue resource does not exist in file: '" + File + "' in event: '" + Name + "'");
        }


        protected override bool InvokeInternal()
        {

            if (Text == null)
            {
                Log.Error("DialogueGameEvent", "Did not have '" + File + "' dialogue asset available.");
                return false;
            }

            // Run only enqueues the event. The service's Update starts it once no dialogue is
            // running and every restriction passes, so returning true does not mean the dialogue
            // has started.
            Singleton<DialogueService>.Instance.Run(this);
            return true;
        }


        public DialogueGameEvent() : base()
        {

        }
    }
}
