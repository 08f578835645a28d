/*
 * A button that toggles the dialogue panel, and whose own panel is shown only while a dialogue
 * runs. It checks its references on start. It then subscribes to dialogue start and completion on
 * the DialogueService. It does this at once if the service manager has already finished its pulse,
 * and otherwise from OnGameLoaded.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class DialogueButton : AbstractButton
    {
        [SerializeField]
        private DialoguePanel _dialoguePanel;

        protected override void OnStart()
        {
            Log.ErrorIf("UI", _panel == null,
                $"Options button did not specify a panel for the button");

            Log.ErrorIf("UI", _dialoguePanel == null,
                $"Options button did not specify the dialogue panel");

            // Covers the case where loading has already finished by the time this starts;
            // otherwise OnGameLoaded does the subscribing.
            if (ServiceManager.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();
            }
        }

        private void OnGameLoadedInternal()
        {
            DialogueService.Instance.RegisterForStart(OnDialogueAvailable);
            DialogueService.Instance.RegisterForComplete(OnDialogueCompleted);
        }

        protected override void OnReset()
        {
            base.OnReset();

            // When nothing is assigned, it falls back to the first DialoguePanel found in the
            // scene.
            if (_dialoguePanel == null)
            {
                _dialoguePanel = FindObjectOfType<DialoguePanel>();
            }
        }

        protected override void OnGameLoaded()
        {
            OnGameLoadedInternal();
        }

        private void OnDialogueAvailable()
        {
            _panel.Enable();
        }

        private void OnDialogueCompleted(string dialogue)
        {
            Log.Error("UI", $"Dialogue button disabling self, because dialogue had completed");

            _panel.Disable();
        }

        public override void Run()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            _dialoguePanel.ToggleEnabled();
        }
    }
}
