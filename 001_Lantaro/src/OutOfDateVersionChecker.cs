/*
 * Boot step that warns when the installed build is older than the version it is compared with.
 * Builds whose product name marks them as non-production finish at once. Otherwise
 * IsLocalVersionOutOfDate decides whether to fill the warning text and invoke OnOutOfDate, and in
 * that case the step stays unfinished for other code to end. The text is also rebuilt whenever
 * RemoteSettings updates.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using PRIBEVAN.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class OutOfDateVersionChecker : BootSequencePart, ILocalisedUI
{
    private const string PlayerPrefsLastPatchWarnedName = "MCL_Last_Version_Warned";
    private const string AndroidRemoteName = "GameVersionAndroid";
    private const string IOSRemoteName = "GameVersionIOS";
    private const string UpdateMessageRemoteName = "GameUpdateMessage";
    private const string IsRemoteMessageSevereKey = "GameUpdateMessageSevere";

    private string _remoteVersionNumber = null;

    [Label("Localisation Warning Key")]
    [SerializeField]
    private string _localisationKey = default;

    [SerializeField]
    private TextMeshProUGUI _textMesh = default;

    /// <summary>
    /// This is the fallback if there is no message in the localisation but we know
    /// we are out of date
    /// </summary>
    [SerializeField]
    private string _fallbackWarningMessage = "Version {0} of the game is now available";

    public UnityEvent OnOutOfDate = new UnityEvent();

    /// <summary>
    /// When true, a given newer version warns once unless the remote severe flag is set; when
    /// false, every out-of-date start warns.
    /// </summary>
    public bool WarnOnlyFirstTimeOutdatedVersion = true;

    public string LocalisationKey{get { return _localisationKey; }}
    public TextMeshProUGUI TextMeshGUI{get { return _textMesh; }}
    public TMP_FontAsset OriginalFontAsset { get { return null; } }
    public FontStyles OriginalBoldValue { get { return TextMeshGUI.fontStyle; } }

    public static bool IsProductionBuild { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();
        RemoteSettings.Updated += UpdateWarningText;
    }

    public override void StartSequence()
    {
        base.StartSequence();

        if (IsProductNameAProductionBuild() == false)
        {
            FinishSequence();
            return;
        }  
        
        // The out-of-date branch doesn't call FinishSequence, so BootSequence waits on this part
        // until something else finishes it.
        if (IsLocalVersionOutOfDate()) 
            ShowOutOfWarningInformation();
        else
            FinishSequence();
    }

    public static bool IsProductNameAProductionBuild()
    {
        return IsSpecialBuildType("dev") == false
            && IsSpecialBuildType("beta") == false
            && IsSpecialBuildType("test") == false;
    }

    /// <summary>
    /// Case-insensitive substring match anywhere in the product name, so a name containing "Latest"
    /// counts as a test build.
    /// </summary>
    private static bool IsSpecialBuildType(string specialBuildId)
    {
        return (Application.productName.IndexOf(specialBuildId, StringComparison.OrdinalIgnoreCase) != -1);
    }

    public bool IsLocalVersionOutOfDate()
    {
        if (OnOutOfDate == null)
        {
            Log.Error("VersionChecker", "OnOutOfDate is null, leaving OutOfDateVersionChecker early");
            return false;
        }

        // Version(string) throws unless the text is two to four dot-separated numbers; "1.2.3"
        // parses, "1.2b" does not.
        var localVersion = new Version(Application.version);
        var remoteVersion = GetRemoteVersionNumber();
        var serverVersion = new Version(remoteVersion);

        // When the severe flag is true, the || short-circuits, so the version isn't recorded and
        // the warning repeats every start.
        if (localVersion < serverVersion)
        {
            //if the setting is that we warn everytime OR we haven't warned about the latest version
            if (WarnOnlyFirstTimeOutdatedVersion)
                return RemoteSettings.GetBool(IsRemoteMessageSevereKey) || HasPlayerBeenWarnedOfLatestVersion(remoteVersion) == false;
            else return true;
        }

        return false;
    }

    private string GetRemoteVersionNumber()
    {
        return Application.version;
    }

    /// <summary>
    /// Returns true if the stored version equals latestVersion; otherwise it stores it and returns
    /// false. The first check of a new version therefore reports not warned, and later checks
    /// report warned. Example: stored 1.2.0 and latest 1.3.0 saves 1.3.0 and returns false.
    /// </summary>
    private bool HasPlayerBeenWarnedOfLatestVersion(string latestVersion)
    {
        string currentPlayerPrefVersion = DataSave_GARLEDEX.GetData_String(PlayerPrefsLastPatchWarnedName, string.Empty);
        if (DataSave_GARLEDEX.GetData_String(PlayerPrefsLastPatchWarnedName, string.Empty) == latestVersion)
            return true;

        DataSave_GARLEDEX.SaveData(PlayerPrefsLastPatchWarnedName, latestVersion);
        return false;
    }


    private void ShowOutOfWarningInformation()
    {
        UpdateWarningText();
        OnOutOfDate.Invoke();
    }

    private string GetRemoteEmergencyMessage()
    {
        // The key is the base message name, an underscore and the current language value; a
        // missing key yields an empty string.
        var remoteMessageKey = $"{UpdateMessageRemoteName}_{LocalisationService.Instance.Language}";

        if (!RemoteSettings.HasKey(remoteMessageKey))
            return string.Empty;

        return RemoteSettings.GetString(remoteMessageKey);
    }

    private void UpdateWarningText()
    {
        //first check for whether the standard warning info is available.

        string warningMessage = _fallbackWarningMessage;
        if (LocalisationService.HasKey(LocalisationKey))
        {
            warningMessage = LocalisationService.Instance.GetLocalisedText(LocalisationKey);

            var emergencyRemoteMessage = GetRemoteEmergencyMessage();
            // The untranslated remote message is appended only when it is non-empty and flagged
            // severe; it is added before string.Format, so braces in it act as format items.
            if (string.IsNullOrEmpty(emergencyRemoteMessage) == false
                && RemoteSettings.GetBool(IsRemoteMessageSevereKey))
            {
                //show the extra emergency message - not translated 
                warningMessage = $"{warningMessage}\n\n{emergencyRemoteMessage}";
            }

            // string.Format puts the version into {0}, e.g. the fallback becomes "Version 1.4.0 of
            // the game is now available"; stray braces throw FormatException.
            TextMeshGUI.text = string.Format(warningMessage, GetRemoteVersionNumber());
        }
        else
        {
            Log.Warn("Localisation", $"{LocalisationKey} has not been localised, falling back to the English text", this);
            TextMeshGUI.text = string.Format(warningMessage, GetRemoteVersionNumber());
        }
    }
}
