/*
 * Starts an analytics session on Start and ends it when destroyed. If no "Account" value is
 * stored, it sets the analytics account to the device's unique identifier.
 */
using UnityEngine;

public class TalkingdataManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        TalkingDataGA.OnStart("TALKINGDATA_APP_ID",   "iOS");
			
		if(string.IsNullOrEmpty(DataSave_GARLEDEX.GetData_String("Account", System.String.Empty)))
		{
		TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
        DataSave_GARLEDEX.GetData_String("Account", SystemInfo.deviceUniqueIdentifier);
		}				
    }
    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }
}
