/*
 * Sets the SceneLoader's build start date from OverrideValueGamescom, which defaults to 30. One
 * method also starts loading right after, always after the date is set.
 */
using UnityEngine;
using PRIBEVAN.Commands;

public class OverrideStartDayDemo : MonoBehaviour
{
    [SerializeField]
    Lantaro.MyChild.SceneLoader _loader;
    public int OverrideValueDemoVien = 30;
    public int OverrideValueGamescom = 30;

    public void SetOverrideDayValue()
    {
        _loader.SetBuildStartDate(OverrideValueGamescom);
    }

    public void SetOverrideDayValueAndStartGame()
    {
        _loader.SetBuildStartDate(OverrideValueGamescom);
        _loader.StartLoad(false);
    }
}
