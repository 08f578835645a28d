/*
 * Dialogue panel that passes dialogue lifecycle events on to a separate speech panel and options
 * panel. On start it shows itself and the speech panel. Chats with options show the options panel,
 * and optionless chats hide it. Completion hides this panel and the speech panel.
 * ChangeSpeechPanel swaps the speech panel at runtime and points the inherited text fields at the
 * new one.
 */
using DG.Tweening;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
    public class DialoguePanel : AbstractDialoguePanel
    {
        [SerializeField]
        private AbstractPanel _otherTextPanel;

        /// <summary>
        /// FormerlySerializedAs keeps values that scenes or prefabs saved under the old field name
        /// when they load.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("dialogueOptionsPanel")]
        private AbstractPanel _otherOptionsPanel;

        public override AbstractPanel SpeechPanel { get { return _otherTextPanel; } }

        public override AbstractPanel OptionsPanel { get { return _otherOptionsPanel; } }

        public override void SetSpeechPanelEnableState(bool state, float afterTime = 0)
        {
            _otherTextPanel.SetEnabled(state, afterTime);
        }

        public override void SetOptionsPanelEnabledState(bool state, float afterTime = 0)
        {
            _otherOptionsPanel.SetEnabled(state, afterTime);
        }

        protected override void OnRegister()
        {
            base.OnRegister();

            // Registers this panel with Game under its concrete type, in addition to whatever the
            // base registration does.
            Game.Register<DialoguePanel>(this, false);
        }

        protected override void OnDialogueStart()
        {
            base.Enable();

            if (_otherTextPanel)
            {
                _otherTextPanel.Enable();
            }
        }

        protected override void OnDialogueOptionlessChat()
        {
            _otherOptionsPanel.Disable();
        }

        protected override void OnDialogueChatOptions()
        {
            _otherOptionsPanel.Enable();
        }

        protected override void OnDialogueComplete(string dialogue)
        {
            Disable();
            if (_otherTextPanel)
            {
                _otherTextPanel.Disable();
            }
        }

        public override void ChangeSpeechPanel(AbstractPanel newPanel, bool enable = true)
        {
            if (enable)
            {
                newPanel.Enable();
            }

            _otherTextPanel = newPanel;
            // Explicit DialogueComponents references win. Without them only Text is taken from the
            // first TextMeshProUGUI under the new panel, and WaitingText keeps its previous value.
            DialogueComponents comps = newPanel.GetComponent<DialogueComponents>();
            if (comps != null)
            {
                Text = comps.Text;
                WaitingText = comps.WaitingText;
            }
            else
            {
                Text = newPanel.gameObject.GetComponentInChildren<TextMeshProUGUI>();
            }
        }
    }
}
