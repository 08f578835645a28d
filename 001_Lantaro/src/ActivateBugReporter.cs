/*
 * Opens the SRDebugger bug report sheet, optionally between two UnityEvents: the pre event fires
 * before the sheet opens, and the post event fires from the sheet's callback whatever its success
 * flag.
 */
using UnityEngine;
using SRDebugger;
using UnityEngine.Events;

public class ActivateBugReporter : MonoBehaviour
{
	public UnityEvent preBugReportEvent = new UnityEvent();
	public UnityEvent postBugReportEvent = new UnityEvent();

	public void ShowBugPanel()
	{
		SRDebug.Instance.ShowBugReportSheet();
	}

	public void ShowBugPanelWithEvents()
	{
		if(preBugReportEvent != null)
		{
			preBugReportEvent.Invoke();
		}

		SRDebug.Instance.ShowBugReportSheet(PostBugReportSheet, true);
	}

	private void PostBugReportSheet(bool success)
	{
		if(postBugReportEvent != null)
		{
			postBugReportEvent.Invoke();
		}
	}
}
