/*
 * Links the music and effects sliders to SoundService. The sliders are filled from the stored
 * volumes on start and on each enable, slider values set the volumes, and SaveVolume persists
 * them.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;

public class OptionsAudioHookup : ManagedBehaviour
{
    public SliderExtended _musicSlider;
    public SliderExtended _sfxSlider;
    public SaveSettingConfirm saveSettingConfirm;

    protected override void OnStart()
    {
        AssignAudioSliderValues();

        base.OnStart();
    }

    void AssignAudioSliderValues()
    {
        _musicSlider.SetValue(SoundService.Instance.GetMusicVolume(),false);

        _sfxSlider.SetValue(SoundService.Instance.GetSFXVolume(),false);
    }

    public void SetMusicAudio(float volume)
    {
        SoundService.Instance.SetMusicVolume(volume);
    }
   
    public void SetSFXAudio(float volume)
    {
        SoundService.Instance.SetSFXVolume(volume);
    }
    
    void OnEnable()
    {
        AssignAudioSliderValues();
    }

    public void SaveVolume()
    {
        SoundService.Instance.SaveVolumeToPreferences();
        // After saving, the current slider values are recorded in saveSettingConfirm as its old
        // values.
        saveSettingConfirm.oldMusicValue = _musicSlider.value;
        saveSettingConfirm.oldSfxValue = _sfxSlider.value;
    }
}
