/*
 * Holds one calendar grid cell: its day number and two overlay images. ClearAll resets all of
 * them, and the setters only ever switch the overlays on.
 */
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class CalendarCell : MonoBehaviour {

    public Text textDay;

    public Image activeImage;

    public Image crossedImage;

    [HideInInspector]
    public int day;

    /// <summary>
    /// Returns the cell to blank with day 0. Both overlays stay hidden until SetCrossedDay or
    /// SetActiveDay enables them again.
    /// </summary>
    public void ClearAll()
    {
        textDay.text = string.Empty;
        day = 0;
        activeImage.enabled = false;
        crossedImage.enabled = false;
    }

    public void SetDay(int day)
    {
        textDay.text = day.ToString();
        this.day = day;
    }

    public void SetCrossedDay()
    {
        crossedImage.enabled = true;
    }

    public void SetActiveDay()
    {
        activeImage.enabled = true;
    }
}
