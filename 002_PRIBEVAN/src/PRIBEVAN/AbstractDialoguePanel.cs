/*
 * Base for the named panel that shows a dialogue: it exposes the speech text, a waiting text and
 * the answer list, and leaves the speech and options sub-panels and their timed switching to
 * subclasses. Once the game has loaded it subscribes four handlers to DialogueService. A starting
 * dialogue then opens the panel through Enable and a completed one closes it through Disable,
 * while the chat-options and optionless-chat handlers do nothing unless overridden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    public abstract class AbstractDialoguePanel : AbstractNamedPanel
    {
        [SerializeField]
        protected TextMeshProUGUI _uiText;

        [SerializeField]
        protected TextMeshProUGUI _waitingText;

        [SerializeField]
        protected DialogueAnswers _dialogueAnswers;

        public TextMeshProUGUI Text
    	{
    		get { return _uiText; }
    		set { _uiText = value; }
    	}

    	public TextMeshProUGUI WaitingText
    	{
    		get { return _waitingText; }
    		set { _waitingText = value; }
    	}

        public abstract AbstractPanel SpeechPanel { get; }

        public abstract AbstractPanel OptionsPanel { get; }

        public abstract void SetSpeechPanelEnableState(bool state, float afterTime = 0f);

        public abstract void SetOptionsPanelEnabledState(bool state, float afterTime = 0f);

        public abstract void ChangeSpeechPanel(AbstractPanel newPanel, bool enableNewPanel = true);

        public DialogueAnswers DialogueAnswers => _dialogueAnswers;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnGameLoaded()
        {
            // The handlers are subscribed before base.OnGameLoaded runs, and that call in
            // AbstractNamedPanel may schedule the start-disabled hide.
            DialogueService.Instance.RegisterForStart(OnDialogueStart);
            DialogueService.Instance.RegisterForChatOptions(OnDialogueChatOptions);
            DialogueService.Instance.RegisterForOptionlessChat(OnDialogueOptionlessChat);
            DialogueService.Instance.RegisterForComplete(OnDialogueComplete);
            base.OnGameLoaded();
        }

        protected virtual void OnDialogueStart()
        {
            Enable();
        }

        protected virtual void OnDialogueOptionlessChat()
        {
        }

        protected virtual void OnDialogueChatOptions()
        {
        }

        protected virtual void OnDialogueComplete(string dialogue)
        {
            Disable();
        }
    }
}
