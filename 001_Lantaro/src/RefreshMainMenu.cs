/*
 * On each enable, records the first instance, picks the menu logo for the current language, and
 * shows two menu buttons when an auto-save exists. Nothing here hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshMainMenu : MonoBehaviour
{
    [SerializeField]
    private Image menuLogo;
	public GameObject btn1;
	public GameObject btn2;
	[SerializeField]
    private Sprite ChLogo;
    [SerializeField]
    private Sprite EnLogo;
	public static RefreshMainMenu instance;
	
    void OnEnable () {
		if (instance == null){
			instance = this;
		}
		ChangeMenuLogo ();
		
		if (Partner.SaveManifest.HasSave ("AutoSave", Partner.SaveEntryType.Auto))
		{
			btn1.SetActive(true);
			btn2.SetActive(true);
		}
    }
    void OnDestroy(){
		instance = null;
	}

    public void ChangeMenuLogo()
    {
        // Only the exact string "Chinese" selects ChLogo; every other language gets EnLogo.
        if (Singleton<PRIBEVAN.LocalisationService>.Instance.Language != "Chinese")
            menuLogo.sprite = EnLogo;
        else
            menuLogo.sprite = ChLogo;

    }
}
