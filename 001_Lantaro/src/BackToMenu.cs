/*
 * Caches the Button on this object and the scene's Calendar in Awake; Save hooks the calendar's
 * click handler onto that button and then waits five seconds.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BackToMenu : ManagedBehaviour
{
    private Button saveBtu;
    private Calendar calendar;

    private void Awake()
    {
        base.Awake();
        saveBtu = GetComponent<Button>();
        calendar = FindObjectOfType<Calendar>();
    }

    public void GoBackToMenu()
    {
    }

    public IEnumerator Save()
    {
        saveBtu.onClick.AddListener(calendar.OnClick);
        yield return new WaitForSeconds(5f);
    }
}
