/*
 * Switches between child menus one at a time and tracks the current and previous menu. OnAwake
 * builds a lookup keyed by each menu's Name, so a repeated name makes Dictionary.Add throw.
 * OpenMenu and CloseMenu check the request, then start a coroutine that disables the old menu,
 * waits its transition time, then enables the new one and waits again. While this runs,
 * _isInTransition refuses further requests. _current changes only when the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PRIBEVAN;

public class MenuManager :ManagedBehaviour {
	[SerializeField]
	private Menu _firstMenu;
	[SerializeField]
	private Menu[] _menus;
	Dictionary<string, Menu> _menuLookup;
	bool _isInTransition;
    [SerializeField]
    Menu _previous;
    [SerializeField]
    Menu _current;

    protected override void OnAwake()
    {
        base.OnAwake();
        _menuLookup = new Dictionary<string, Menu>();
        foreach (var menu in _menus)
        {
            _menuLookup.Add(menu.Name, menu);
        }
    }

    public void OpenPrimaryMenu()
    {
        OpenMenu(_firstMenu.name);
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        Game.Register(this);
    }

    protected override void OnReset()
    {
        _menus = GetComponentsInChildren<Menu>(true);
    }

    public bool OpenMenu()
    {
        if(_current == null)
        {
            Log.Error("There is no current menu", this);
            return false;
        }
        return OpenMenu(_current.name);
    }

    public bool OpenMenu(string name)
    {
        if (!_menuLookup.ContainsKey(name))
        {
            Log.Error("UI", "No menu called: " + name, null);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }

        var next = _menuLookup[name];

        // Asking for the menu that is already current returns false and starts no transition.
        if (next == _current)
        {
            return false;
        }

        _previous = _current;

        StartCoroutine(TransitionBetweenMenus(_previous, next));

        return true;
    }

    public bool CloseMenu()
    {
        if (_current == null)
        {
            Log.Error("There is no current menu", this);
            return false;
        }
        return CloseMenu(_current.name);
    }

    public bool CloseMenu(string name)
    {
        if (!_menuLookup.ContainsKey(name))
        {
            Log.Error("UI", "No menu called: " + name, null);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }
        // Only the open menu can be closed. Passing null as next leaves _current null afterwards.
        if(_current.Name != name)
        {
            Log.Error("Menu " + name + " is not currently open. Current menu is: "+_current.name, this);
            return false;
        }
        _previous = _current;

        StartCoroutine(TransitionBetweenMenus(_previous, null));

        return true;
    }

    IEnumerator TransitionBetweenMenus(Menu previous, Menu next)
    {
        _isInTransition = true;
        if (previous != null)
        {
            yield return MenuTransition(previous, false);
        }

        if (next != null)
        {
            yield return MenuTransition(next, true);
        }
        // Cleared only after both waits. Until then, requests are refused and _current still names
        // the old menu.
        _isInTransition = false;
        _current = next;
    }

    IEnumerator MenuTransition(Menu menu, bool state)
    {
        if(menu == null)
        {
            Log.Error("UI","Menu is null",this);
            yield break;
        }
        // A zero speed switches the menu instantly, with no frames waited.
        if (menu.TransitionSpeed == 0)
        {
            menu.SetEnabled(state);
            yield break;
        }
        
        menu.SetEnabled(state);

        // With a speed of 0.5, frames pass until the summed deltaTime reaches at least 0.5
        // seconds, and the wait ends on the first frame that crosses that value.
        yield return Wait(menu.TransitionSpeed);
    }

    private IEnumerator Wait(float durationExpires, Action callback = null)
    {
        float elapsed = 0;

        while (elapsed < durationExpires)
        {
            elapsed += Time.deltaTime;

            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    private void OnEnable()
    {
        // Each time the component is enabled, it requests StartMenu. The request is refused if
        // StartMenu is already current or a transition is running.
        OpenMenu("StartMenu");
    }
}
