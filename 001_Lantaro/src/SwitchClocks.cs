/*
 * Shows one clock from a set: every clock is hidden, the chosen one is refreshed through
 * ForceUpdate, and then that one is activated.
 */
using Lantaro.MyChild.Model;
using UnityEngine;

public class SwitchClocks : UnityEngine.MonoBehaviour {
    public GameObject[] Clocks;

    public void SwitchClock(int num)
    {
        foreach (GameObject go in Clocks)
        {
            go.SetActive(false);
        }

        TempClock tempClock = Clocks[num].GetComponentInChildren<TempClock>(true);
        if (tempClock != null)
            tempClock.ForceUpdate();

        Clocks[num].SetActive(true);
    }
}
