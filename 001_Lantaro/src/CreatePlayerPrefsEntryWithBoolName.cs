/*
 * Saves Value into DataSave_GARLEDEX under PlayerPrefsEntryName as "1" for true or "0" for false.
 */
using System;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class CreatePlayerPrefsEntryWithBoolName : ManagedBehaviour
{
    public string PlayerPrefsEntryName;
    public bool Value;

    public void CreateAndSetEntry()
    {
        DataSave_GARLEDEX.SaveData(PlayerPrefsEntryName, Convert.ToInt32(Value).ToString());
    }
}
