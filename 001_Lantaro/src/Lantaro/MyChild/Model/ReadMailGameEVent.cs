using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Reads out a mail dialogue named by the NextMailToRead property in the form "Sequence@File".
    /// </summary>
    public class ReadMailGameEvent : ObserveableGameEvent<IDialogueGameEvent>, IDialogueGameEvent
    {
        // --------------------------------------------------------------------------
        // Properties
        // --------------------------------------------------------------------------
        // Location of the Mail Folder
        [JsonProperty(Required = Required.Always)]
        public string File { get; set; }
        // The Sequence inside that folder to read out
        [JsonProperty(Required = Required.Always)]
        public string Sequence { get; set; }
        public int DialogueDelay { get; set; }
        [JsonIgnore]
        public TextAsset Text { get; private set; }

        // --------------------------------------------------------------------------
        // Methods - Protected
        // --------------------------------------------------------------------------

        // Set default File and Sequence
        protected override void OnPreProcess()
        {
            // Placeholders are filled in before processing so that neither field is null;
            // InvokeInternal overwrites both anyway.
            if (string.IsNullOrEmpty(File))
            {
                File = "Undefined";
            }

            if (string.IsNullOrEmpty(Sequence))
            {
                Sequence = "Undefined";
            }

        }

        // Check that the NextMailToRead value contains an '@'
        // If it doesn't, do not invoke.
        public override bool CanInvoke()
        {
            // "NoMail" is the fallback when the property is unset; it has no '@', so the event
            // refuses to run.
            string nextMail = AbstractGameProperties<GlobalProperties>.Get<string>("NextMailToRead", "NoMail");

            // If there isn't a "@" within the given string, this isn't a valid format for opening a mail, and we shouldn't be firing this event anyway
            if (!nextMail.Contains("@"))
            {
                Log.Error("Mail", "Unable to open mail event, due to NextMailToReadProperty doesn't contain '@' character, with string being " + nextMail);
                return false;
            }
            return true;
        }

        protected override void OnProcess()
        {
        }

        // Read the NextMailToRead value, split at '@', then find correct textasset and read it
        protected override bool InvokeInternal()
        {

            // We know we have the right format at this point, and can freely split at '@'
            string nextMail = AbstractGameProperties<GlobalProperties>.Get<string>("NextMailToRead", "NoMail");
            // Only the first two parts are used, so text after a second '@' is ignored.
            string[] split = nextMail.Split('@');


            // Set File and Text from the part after '@'
            this.File = "Dialogue/" + split[1].Trim();
            // The file is loaded from a Resources "Dialogue" folder, with surrounding whitespace
            // trimmed from the name.
            this.Text = Resources.Load<TextAsset>(this.File);

            // If we couldn't find the resouce, fail out by returning false
            if (this.Text == null)
            {
                Log.Error("DialogueGameEvent", "Did not have '" + this.File + "' dialogue asset available, tried to find mail from: " + nextMail + "'. Stored in property: NextMailToRead");
                return false;
            }

            // The panels change only once the asset has been found, so a missing mail leaves the
            // UI untouched.
            GameEventService.Fire("UIPanel/HideBottomPanel", null);
            GameEventService.Fire("UIPanel/EnableWindowBlocker", null);

            // The sequence is the part before '@'
            Sequence = split[0].Trim();


            // Tell DialogueService to Run Sequence and read everything out. 
            Singleton<DialogueService>.Instance.Run(this);

            return true;
        }
    }
}
