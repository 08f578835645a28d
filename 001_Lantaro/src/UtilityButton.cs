/*
 * A button that keeps two lists of GameObjects in step with its selection state. For Normal,
 * Highlighted and Pressed, the interactable list is shown and the disabled list hidden; for
 * Disabled, the reverse happens, and any other state changes nothing. The switch runs in a short
 * coroutine whose handle and target state are kept, so a repeat of the same state is skipped.
 */
using PRIBEVAN;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UtilityButton : Button
{

    [SerializeField]
    public List<GameObject> ActiveGameobjectsWhenInteractable;

    [SerializeField]
    public List<GameObject> ActiveGameobjectsWhenDisabled;

    private Coroutine _settingActiveStateCoroutine;
    private SelectionState _coroutineSettingState;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        // Coroutines cannot start on an inactive object, so nothing is toggled while the object
        // itself is inactive.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (state == SelectionState.Normal || state == SelectionState.Highlighted || state == SelectionState.Pressed)
        {
            // Skips only while a coroutine for this exact state is still within its single frame.
            // Normal followed by Highlighted counts as different and reapplies.
            if (IsSameCoroutineRunning(state))
            {
                return;
            }

            StopCurrentCoroutineIfRunning();

            _coroutineSettingState = state;
            _settingActiveStateCoroutine = StartCoroutine(HandleNormal());
        }
        else if (state == SelectionState.Disabled)
        {
            if (IsSameCoroutineRunning(state))
            {
                return;
            }

            StopCurrentCoroutineIfRunning();

            _coroutineSettingState = state;
            _settingActiveStateCoroutine = StartCoroutine(HandleDisabled());
        }
    }

    bool IsSameCoroutineRunning(SelectionState wantedState)
    {
        return _settingActiveStateCoroutine != null && _coroutineSettingState == wantedState;
    }

    void StopCurrentCoroutineIfRunning()
    {
        if (_settingActiveStateCoroutine != null)
        {
            StopCoroutine(_settingActiveStateCoroutine);
        }
    }

    IEnumerator HandleNormal()
    {
        // Objects are switched as soon as the coroutine starts. The one-frame yield just keeps the
        // handle set, so repeats of this state within that frame are ignored.
        SetObjectsToActiveValue(ActiveGameobjectsWhenInteractable, true);
        SetObjectsToActiveValue(ActiveGameobjectsWhenDisabled, false);

        yield return null;

        _settingActiveStateCoroutine = null;
    }

    IEnumerator HandleDisabled()
    {
        SetObjectsToActiveValue(ActiveGameobjectsWhenDisabled, true);
        SetObjectsToActiveValue(ActiveGameobjectsWhenInteractable, false);

        yield return null;

        _settingActiveStateCoroutine = null;
    }

    void SetObjectsToActiveValue(List<GameObject> objects, bool activeValue)
    {

        // Null lists, empty lists and null entries are skipped.
        if (objects == null || objects.Count == 0)
        {
            return;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
            {
                objects[i].SetActive(activeValue);
            }
        }
    }

}
