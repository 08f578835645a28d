/*
 * Puts the music and SFX sliders back to the values that SaveSettingConfirm recorded in its Start,
 * undoing unsaved slider changes.
 */
using UnityEngine.UI;
using UnityEngine;

public class RestoreMusicSFXValue : MonoBehaviour
{
    public SliderExtended music;
    public SliderExtended SFX;
    public SaveSettingConfirm saveSettingConfirm;

    public void ResetValue()
    {
        music.value = saveSettingConfirm.oldMusicValue;
        SFX.value = saveSettingConfirm.oldSfxValue;
    }
}
