/*
 * Keeps the game's registry settings in a .reg file under Application.persistentDataPath. Awake
 * imports the file into the registry with regedit, and OnDestroy exports the game's key back to
 * that file. Before any import, every section header in the file must lie within GameKeyPath;
 * otherwise nothing is applied.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using UnityEngine;
using Debug = UnityEngine.Debug;


public class LocalData : MonoBehaviour
{

    /// <summary>
    /// The leading slash is needed because the name is appended directly to persistentDataPath.
    /// </summary>
    string SavingFile = "/mychildLocaldata.reg";
    private const string GameKeyPath = "HKEY_CURRENT_USER\\Software\\dalbetra\\My Child Lebensborn";
    void Awake()
    {
        if (!Directory.Exists(Application.persistentDataPath)) Directory.CreateDirectory(Application.persistentDataPath);
        WindowsIdentity securityIdentifier = WindowsIdentity.GetCurrent();
        WindowsPrincipal windowsPrincipal = new WindowsPrincipal(securityIdentifier);

        ExecuteReg(Application.persistentDataPath + SavingFile);

        Debug.Log("[]" + Application.persistentDataPath);
    }


    public void ExecuteReg(string regPath)
    {
        if (!File.Exists(regPath))
        {
            Debug.Log("[regPath is null---]");
            return;
        }
        if (!OnlyContainsGameKey(regPath))
        {
            Debug.Log("[regPath contains keys outside " + GameKeyPath + "]");
            return;
        }
        // The /s switch runs the import without regedit's confirmation prompt. The path is quoted
        // so that spaces in it survive.
        Process.Start("regedit", string.Format(" /s \"{0}\"", regPath));
    }

    private static bool OnlyContainsGameKey(string regPath)
    {
        foreach (string line in File.ReadAllLines(regPath))
        {
            string trimmed = line.Trim();
            // Only lines starting with "[" are section headers, so value lines are skipped. A
            // header passes only if it equals the key or names a subkey. The required backslash
            // makes a sibling key whose name merely begins with the same text fail.
            if (!trimmed.StartsWith("[")) continue;
            if (!trimmed.Equals("[" + GameKeyPath + "]", StringComparison.OrdinalIgnoreCase) &&
                !trimmed.StartsWith("[" + GameKeyPath + "\\", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }
        return true;
    }

    public void ExportReg()
    {
        string RegPath = "\"HKEY_CURRENT_USER\\Software\\dalbetra\\My Child Lebensborn\"";
        // The /E switch writes the quoted key and its subkeys to the file path.
        Process.Start("regedit", string.Format(" /E \"{0}\" {1} ", Application.persistentDataPath + SavingFile, RegPath));
        Debug.Log(Application.persistentDataPath + SavingFile + " [save data] " + RegPath);
    }

    void OnDestroy()
    {
        ExportReg();
    }
}
