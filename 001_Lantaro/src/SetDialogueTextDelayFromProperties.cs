/*
 * After the game loads, copies three dialogue settings from global properties into this object's
 * DialogueImplementation. These are the per-character delay (default 0.03), the sped-up delay
 * (default 0.015) and whether a press shows all text (default false).
 */
using UnityEngine;

using PRIBEVAN;
using Lantaro.MyChild;

[RequireComponent(typeof(DialogueImplementation))]
public class SetDialogueTextDelayFromProperties : ManagedBehaviour
{
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (GetComponent<DialogueImplementation>() == null)
        {
            Log.Error(nameof(Dialogue), "Unable to set dialogue text delay since there was no DialogueImplementation", gameObject);
            return;
        }

        float initialDelay = GlobalProperties.Get<float>("InitialTextDelayPerCharacter", 0.03f);
        float speededUpDelay = GlobalProperties.Get<float>("SpedUpTextDelayPerCharacter", 0.015f);
        bool delayOnPress = GlobalProperties.Get<bool>("ShowAllTextInstantlyOnDialoguePress", false);
        this.GetComponent<DialogueImplementation>().SetTextDelaySettings(initialDelay, speededUpDelay, delayOnPress);
    }
}
