/*
 * Restores the stored language behind the loading screen, and raises OnLanguageLoadedAfterReset
 * once LocalisationService reports that the language has been updated.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class ResetLanguageAndWaitForCompletion : ManagedBehaviour
{
    [SerializeField]
    private OptionsLanguageHandler _languageHandlerToReset;
    
    private bool _isCurrentlyWaiting;

    public UnityEvent OnLanguageLoadedAfterReset = new UnityEvent();
    
    public void ResetAndWait()
    {
        // Subscribing before the change starts means an update raised during the reset call is
        // still caught.
        LocalisationService.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        LocalisationService.Instance.ShowLoadingScreen();

        _languageHandlerToReset.ResetToLastStoredLanguage();
    }

    private void OnLanguageUpdated()
    {
        // Removes itself, so one reset triggers one invocation.
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);

        if (OnLanguageLoadedAfterReset != null)
            OnLanguageLoadedAfterReset.Invoke();

        LocalisationService.Instance.HideLoadingScreen();
    }
}
