/*
 * Exposes two methods that switch off the Live2D controller and the CharacterMoodMatrix component
 * through their singletons.
 */
using Lantaro.MyChild;
using UnityEngine;
using PRIBEVAN;

public class DisableLive2DComponents : ManagedBehaviour
{
    public void DisableLive2DRenderer()
    {
        Singleton<Live2DManager>.Instance.Live2DController.enabled = false;
    }

    public void DisableCharacterMoodMatrix()
    {
        Singleton<CharacterMoodMatrix>.Instance.enabled = false; 
    }
}
