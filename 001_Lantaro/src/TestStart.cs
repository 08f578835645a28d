/*
 * Start menu for test runs that lets a day be picked from a dropdown, then either started plainly
 * or continued from that day. It hides itself at start unless the game manager starts in the menu.
 * Continuing sets the game date to the chosen day, runs that day's direct-start setup macros, and
 * then hides the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;
using PRIBEVAN;
using System;
using System.Linq;
using Lantaro.MyChild.Model;

public class TestStart : ManagedBehaviour
{
    public CanvasGroup CanvasGroup;
    public Button StartButton;
    public Button ContinueButton;

    [SerializeField]
    private Dropdown _dropdown;

    /// <summary>
    /// Day number used by ContinuePress; it stays 1 until a dropdown choice matches a known day
    /// config.
    /// </summary>
    private int _dayToStart = 1;

    protected override void OnStart()
    {
        if (!GameManager.Instance.StartInMenu)
        {
            gameObject.SetActive(false);
            return;
        }

    }

    private void DisplayMenu()
    {

    }

    public void RunBroadcast()
    {
        Otherstuff();
    }


    public void Otherstuff()
    {
        // Loads the day config and notifies every global property listener. It then marks the
        // pulse finished, so components that start afterwards subscribe from OnStart.
        GameTimeService.Instance.LoadDayConfig(true);
        GlobalProperties.PulseAllListeners();
        ServiceManager.Instance.FinishedPulse = true;

    }


    public void StartPress()
    {
        gameObject.SetActive(false);
    }
    public void ContinuePress()
    {

        GameTimeService.Instance.UpdateDate(_dayToStart, true, true);

        if (GameTimeService.Instance.CurrentDayConfig != null && GameTimeService.Instance.CurrentDayConfig.DirectStartSetupMacros!=null)
        {
            foreach (string macro in GameTimeService.Instance.CurrentDayConfig.DirectStartSetupMacros)
            {
                ActivityService.Instance.FoundAndRunMacro(macro);
            }
        }

        gameObject.SetActive(false);
    }

    public void OnDropdownUpdates(int newIndex)
    {
        if (_dropdown == null)
        {
            return;
        }

        List<Dropdown.OptionData> options = _dropdown.options;
        if (newIndex < 0 || newIndex >= options.Count)
        {
            return;
        }

        string day = options[newIndex].text;
        // Option labels are looked up as day config names; a label with no matching config leaves
        // _dayToStart unchanged.
        if (!MyChildRules.Contains<IDayConfig>(day))
        {
            return;
        }

        IDayConfig config = MyChildRules.Get<IDayConfig>(day, false);
        _dayToStart = config.Day;
    }

    [ContextMenu("Fill dropdown with dayconfigs")]
    public void SetOptionsToDayconfigs()
    {
        if (_dropdown == null)
        {
            return;
        }

        List<IDayConfig> configs = MyChildRules.Get<IDayConfig>();
        // Sorting by day lists the dropdown options in ascending day order.
        configs.Sort(delegate (IDayConfig x, IDayConfig y)
        {
            return x.Day.CompareTo(y.Day);
        });

        _dropdown.ClearOptions();
        string[] names = NamedUtils.GetNames(configs);
        _dropdown.AddOptions(names.ToList());

    }
}
