/*
 * Sets the SceneLoader's build start date to OverrideValue, which defaults to 30. One method also
 * starts loading, always after the date is set.
 */
using UnityEngine;
using PRIBEVAN.Commands;

public class OverrideStartDay : MonoBehaviour
{
    [SerializeField]
    Lantaro.MyChild.SceneLoader _loader;
    public int OverrideValue = 30;

    public void SetOverrideDayValue()
    {
        _loader.SetBuildStartDate(OverrideValue);
    }

    public void SetOverrideDayValueAndStartGame()
    {
        _loader.SetBuildStartDate(OverrideValue);
        _loader.StartLoad(false);
    }
}
