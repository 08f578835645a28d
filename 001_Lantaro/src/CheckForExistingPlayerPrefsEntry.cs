using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Finishes the sequence if the playerprefs entry exists, otherwise invokes OnEntryMissing
/// Usefull for boot sequence to check for Initial Story but can be used in any sequence that requires a boolean check of playerprefs
/// </summary>
public class CheckForExistingPlayerPrefsEntry : BootSequencePart
{
    public string PlayerPrefsEntryName;

    public UnityEvent OnEntryMissing = new UnityEvent();

    /// <summary>
    /// If the entry is missing the part never finishes on its own, so something hooked to
    /// OnEntryMissing must call FinishSequence to let the boot go on.
    /// </summary>
    public override void StartSequence()
    {
        base.StartSequence();
        CheckForEntry();
    }

    [ContextMenu("CheckForEntry")]
    public void CheckForEntry()
    {
        // Checks the DataSave_GARLEDEX store, not Unity PlayerPrefs, even though the field name says
        // PlayerPrefs.
        if (DataSave_GARLEDEX.dataDic.ContainsKey(PlayerPrefsEntryName))
        {
            FinishSequence();
        }
        else {
            OnEntryMissing.Invoke();
        }
    }
}
