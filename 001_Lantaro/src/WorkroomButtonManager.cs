/*
 * Enables or disables the four workroom buttons together, skipping any left unassigned. It also
 * shows or hides the options button on the first InGameUIManager found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkroomButtonManager : MonoBehaviour
{
    public Button DiaryButton;
	
	public Button PhotoAlbumButton;

	public Button LebensbornDocuments;
	
	public Button Papers_Image;

    public void SetButtonsState(bool isEnable)
    {
		if (DiaryButton != null)
		{
			// Disabling the Button component stops it reacting but leaves it visible, unlike
			// SetActive on the options button.
			DiaryButton.enabled = isEnable;
		}
		
		if (PhotoAlbumButton != null)
		{
			PhotoAlbumButton.enabled = isEnable;
		}
		
		if (LebensbornDocuments != null)
		{
			LebensbornDocuments.enabled = isEnable;
		}
		
		if (Papers_Image != null)
		{
			Papers_Image.enabled = isEnable;
		}
		
		var inGameUI = FindObjectOfType<InGameUIManager>();
		if (inGameUI != null && inGameUI.OptionButton != null)
		{
			inGameUI.OptionButton.SetActive(isEnable);
		}
    }
}
