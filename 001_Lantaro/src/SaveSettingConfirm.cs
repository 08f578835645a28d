/*
 * Decides what leaving the settings panel does. If either slider differs from the value captured
 * in Start, it shows the ConfirmSaveChange dialog. Otherwise it leaves without a prompt and resets
 * the language. Update copies the slider values every frame, and RestoreMusicSFXValue reads
 * oldMusicValue and oldSfxValue.
 */
using UnityEngine.UI;
using UnityEngine;


public class SaveSettingConfirm : MonoBehaviour
{
    public GameObject SaveSetting;
    ConfirmSaveChange saveChange;
    Button exitBtu;
    public GameObject musicSlider;//主菜单的BGM
    public GameObject SFXSlider;//功能的SFX
    private SliderExtended musicSliderSliderExtended, SFXSliderSliderExtended;
    /// <summary>
    /// These are not reassigned in this class, so the baseline is the slider state when Start ran.
    /// </summary>
    public float oldMusicValue, oldSfxValue;
    private float NewMusicValue, NewSfxValue;
    public GameObject QuitPanel_2;//为了获取其上的简易组件
    public ChangeMenu backMainMenu;
    private ResetLanguageAndWaitForCompletion resetLanguageAndWait;
    private OptionsLanguageHandler resetLanguage;

    void Start()
    {
        musicSliderSliderExtended = musicSlider.GetComponent<SliderExtended>();
        SFXSliderSliderExtended = SFXSlider.GetComponent<SliderExtended>();
        resetLanguage = QuitPanel_2.GetComponent<OptionsLanguageHandler>();
        resetLanguageAndWait = QuitPanel_2.GetComponent<ResetLanguageAndWaitForCompletion>();
        oldMusicValue = musicSliderSliderExtended.value;
        oldSfxValue = SFXSliderSliderExtended.value;
        exitBtu = GetComponent<Button>();
        saveChange = SaveSetting.GetComponent<ConfirmSaveChange>();
    }

    void Update()
    {
        NewMusicValue = musicSliderSliderExtended.value;//实时获取滑动条的值
        NewSfxValue = SFXSliderSliderExtended.value;
    }

    //主菜单保存逻辑
    public void MainMenuSaveChange()
    {
        // The logo refresh runs before the check, so it happens whether or not the dialog appears.
        RefreshMainMenu.instance.ChangeMenuLogo();
        // Floats are compared exactly. Moving from 0.5 to 0.6 and back to exactly 0.5 raises no
        // prompt, but any other end value does.
        if (NewSfxValue != oldSfxValue || NewMusicValue != oldMusicValue)//是否保存设置面板上的更改
        {
            saveChange.ShowSaveSetting();
        }
        else
        {
            // With no changes, the main-menu path runs backMainMenu and restores the stored
            // language, whereas InGameSaveChange calls ResetAndWait instead.
            backMainMenu.Run();
            resetLanguage.ResetToLastStoredLanguage();
        }
    }

    //游戏内保存逻辑
    public void InGameSaveChange()
    {
        if (NewSfxValue != oldSfxValue || NewMusicValue != oldMusicValue)//是否保存设置面板上的更改
        {
            saveChange.ShowSaveSetting();
        }
        else
        {
            resetLanguageAndWait.ResetAndWait();
        }
    }
    public void CancelChange()
    {
        resetLanguage.ResetToLastStoredLanguage();
    }

}
