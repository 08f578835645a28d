/*
 * Remembers the current localisation language in StoreCurrentLanguage and switches fully back to
 * it in ResetToLastStoredLanguage, so the store must happen first.
 */
using PRIBEVAN;
using UnityEngine.UI.Extensions;

public class OptionsLanguageHandler : ManagedBehaviour
{
    [ReadOnly]
    private string _currentLanguage = string.Empty;

    public void StoreCurrentLanguage()
    {
        _currentLanguage = LocalisationService.Instance.Language;
    }

    public void ResetToLastStoredLanguage()
    {
        LocalisationService.Instance.ChangeLanguageFull(_currentLanguage);
    }
}
