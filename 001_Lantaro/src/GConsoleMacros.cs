/*
 * Registers console commands that mostly forward to the game's macro classes, rebuilding each
 * macro's argument array by putting the command word in front of the console text and splitting on
 * whitespace. Registration is guarded by _hasLoaded so it runs once: OnStart offers a ForceLoad
 * command while nothing has been registered, and OnGameLoaded, whether reached through game load
 * or ForceLoad, sets the flag, removes ForceLoad and adds the rest. Besides forwarding, it reads
 * global properties case-insensitively, queues macro executors as coroutines and adds logging
 * callbacks to properties and navigations.
 */
using System;
using System.CodeDom;
using System.Linq;
using Audio;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using static Live2DDictionaryMapping;
using Event = Lantaro.MyChild.Macro.Event;
using Random = UnityEngine.Random;

public class GConsoleMacros : ManagedBehaviour
{
	/// <summary>
	/// Set on the first OnGameLoaded run; every later call to OnGameLoaded or OnStart returns at
	/// once.
	/// </summary>
	private bool _hasLoaded;

	protected override void OnStart()
	{
		// If loading already ran before start, ForceLoad is never offered.
		if (_hasLoaded)
		{
			return;
		}
		GConsole.AddCommand("ForceLoad", "Forces load of GConsole Macros", ForceLoad);
	}

	private string ForceLoad(string s)
	{
		// Calling OnGameLoaded directly runs the normal registration, so a later real game-load
		// event finds _hasLoaded set and does nothing.
		OnGameLoaded();
		return "Forced loading";
	}

	protected override void OnGameLoaded()
	{
		if (_hasLoaded)
		{
			return;
		}
		// The flag is set before the base call and the registrations, so any repeat call during or
		// after this returns early.
		_hasLoaded = true;
		base.OnGameLoaded();
		// ForceLoad is removed here whether registration came from it or from the normal game-load
		// path.
		GConsole.RemoveCommand("ForceLoad");
		GConsole.AddCommand("get", "Get value of game property", GetPropertyValue,
			"Usage: get [name of game property]\nExample \"get ChildAwayState\" outputs current state of ChildAwayState",
			GlobalProperties.GetKeys());
        GConsole.AddCommand("add", "buff/activity/item/promise/gameproperty", MacroAdd, "Help");
        GConsole.AddCommand("play", "play audio", MacroPlay, "Help", AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("fade", "fade audio", MacroFade, "Help", AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("stop", "stop audio", MacroStop, "Help", AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("remove", "buff/activity/item", MacroRemove, "Help");
        GConsole.AddCommand("set", "decription", MacroSet, "Help", GlobalProperties.GetKeys());
        GConsole.AddCommand("forceset", "decription", MacroForceSet, "Help", GlobalProperties.GetKeys());
        GConsole.AddCommand("spawn", "decription", MacroSpawn, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameItem>());
        GConsole.AddCommand("despawn", "decription",MacroDeSpawn, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameItem>());
        GConsole.AddCommand("fire", "decription", MacroFire, "Help", GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
        GConsole.AddCommand("fireASAP", "decription", MacroFireASAP, "Help",GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
        GConsole.AddCommand("lock", "decription", MacroLock, "Help", GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
        GConsole.AddCommand("unlock", "decription", MacroUnlock, "Help", GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
        GConsole.AddCommand("goto", "decription", MacroGoTo, "Help", GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
        GConsole.AddCommand("show", "decription", MacroShow, "Help");
        GConsole.AddCommand("hide", "decription", MacroHide, "Help");
        GConsole.AddCommand("toggle", "decription", MacroToggle, "Help");
        GConsole.AddCommand("break", "Breaks breakable gameitem", MacroBreak, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameItem>());
		// Equip and unequip suggest only items that implement IEquippableItem, while break and
		// changeclothes list every GameItem key.
		GConsole.AddCommand("equip", "Equips equippable gameitem", MacroEquip, "Help", GameRules<MyChildRules>.Get<GameItem>().Where(t => t is IEquippableItem).Select(t => t.Name).ToArray());
		GConsole.AddCommand("unequip", "Equips equippable gameitem", MacroUnequip, "Help", GameRules<MyChildRules>.Get<GameItem>().Where(t => t is IEquippableItem).Select(t => t.Name).ToArray());
		GConsole.AddCommand("changeclothes", "Changes into clothes gameitem", MacroChangeClothes, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameItem>());
		GConsole.AddCommand("paramDirectly", "Change live2D parameter by raw name", MacroSetLive2DParamDirectly, "Help", Live2DParameterDictionary.Values.ToArray());
		GConsole.AddCommand("prompt", "Prompt dialogue", MacroPromptDialogue, "Help", Prompts.Values.ToArray());
		GConsole.AddCommand("queue", "Queue panel", MacroQueue, "Help");
		// Subscribe suggestions join the global property keys with the names of navigations that
		// GetAs returns as Navigation.
		GConsole.AddCommand("subscribe", "Subscribe to game property", SubscribeToProperty, "Help", GlobalProperties.GetKeys().Concat(GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true).Select(t => t.Name)).ToArray());
    }
    
    private string MacroQueue(string param)
    {
	    DialogueMacroSettings macroSettings = DialogueService.Instance.Settings.MacroSettings;
	    string[] array = param.Split(' ');
	    string macro = array[0];
	    // The first token picks the executor, and the whole array, name included, is passed to
	    // Execute.
	    MacroExecutor macroExecutor = macroSettings.GetMacroExecutor<MacroExecutor>(macro);
	    if (macroExecutor == null)
	    {
		    return "Invalid macro";
		}
	    // The coroutine runs on GameManager.Instance, so it is tied to that object's lifetime
	    // rather than this component's.
	    GameManager.Instance.StartCoroutine(macroExecutor.Execute(array));
	    return string.Empty;

    }

    private string SubscribeToProperty(string s)
    {
	    // Properties are checked first, so a name that is both a property and a navigation
	    // subscribes only to the property.
	    if (GlobalProperties.Contains(s))
	    {
		    // The callback only logs each change; nothing here keeps the registration so it could
		    // be removed later.
		    GlobalProperties.Register(s, prop =>
			    {
				    Debug.Log($"#Subscription# Property \"{prop.Name}\" has updated to {prop.Value}");
			    });
		    return $"Registerted to {s}";
	    }

	    if (GameRules<MyChildRules>.Contains<INavigation>(s))
	    {
		    INavigation navigation = GameRules<MyChildRules>.Get<INavigation>(s, false);
		    // For a group, each member navigation gets lock, unlock and property callbacks, and
		    // the group object itself gets none.
		    if (navigation is GroupedNavigation)
		    {
			    var group = navigation as GroupedNavigation;
			    foreach (var groupNavigation in group.Navigations)
			    {
				    groupNavigation.RegisterOnLock(n =>
				    {
					    Debug.Log($"#Subscription# Navigation {n.Name} has been locked");
				    });
				    groupNavigation.RegisterOnUnlock(n =>
				    {
					    Debug.Log($"#Subscription# Navigation {n.Name} has been unlocked");
				    });
				    groupNavigation.NavigationProperty.Register(prop =>
				    {
					    // The bool value is printed upper-cased, as "TRUE" or "FALSE".
					    Debug.Log($"#Subscription# Navigation property{prop.Name} has been set to {prop.Get<bool>().ToString().ToUpper()}");
				    });
			    }
			    return $"Registered to group navigation {navigation.Name}";
		    }

		    if (navigation is Navigation)
		    {
			    var nav = navigation as Navigation;
			    nav.RegisterOnLock(n =>
			    {
				    Debug.Log($"#Subscription# Navigation {n.Name} has been locked");
			    });
			    nav.RegisterOnUnlock(n =>
			    {
				    Debug.Log($"#Subscription# Navigation {n.Name} has been unlocked");
			    });
			    nav.NavigationProperty.Register(prop =>
			    {
				    Debug.Log($"#Subscription# Navigation property{prop.Name} has been set to {prop.Get<bool>().ToString().ToUpper()}");
			    });
			    return $"Registered to navigation {navigation.Name}";
		    }

		    // Reached when the navigation is of some other INavigation type.
		    return $"Unable to convert INavigation {s} to either Navigation or GroupedNavigation";
	    }

	    return $"Unable to register, found no property or navigation named {s}";
    }

    private string MacroAdd(string param)
    {
	    // Split() with no arguments splits on whitespace, so "a b" becomes ["add", "a", "b"], with
	    // element 0 holding the command word the macro form expects; the other forwarders below
	    // build their arrays the same way.
	    Lantaro.MyChild.Macro.MultiPurpose.Add(("add " + param).Split());
	    return string.Empty;
    }

    private string MacroPlay(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.Play(("play " + param).Split());
	    return string.Empty;
    }

    private string MacroStop(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.Stop(("stop " + param).Split());
	    return string.Empty;
    }

    private string MacroFade(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.Fade(("fade " + param).Split());
	    return string.Empty;
    }

    private string MacroRemove(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.Remove(("remove " + param).Split());
	    return string.Empty;
    }

    private string MacroSet(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.Set(("set " + param).Split());
	    return string.Empty;
    }

    private string MacroForceSet(string param)
    {
	    Lantaro.MyChild.Macro.MultiPurpose.ForceSet(("set " + param).Split());
	    return string.Empty;
    }

    private string MacroSpawn(string param)
    {
	    Lantaro.MyChild.Macro.Spawn.SpawnItem(("spawn " + param).Split());
	    return string.Empty;
    }

    private string MacroDeSpawn(string param)
    {
	    Lantaro.MyChild.Macro.Spawn.DespawnItem(("despawn " + param).Split());
	    return string.Empty;
    }

    private string MacroFire(string param)
    {
	    Lantaro.MyChild.Macro.Event.Fire(("fire " + param).Split());
	    return string.Empty;
    }

    private string MacroFireASAP(string param)
    {
	    // The array passed here starts with "fire", the same word MacroFire uses.
	    Lantaro.MyChild.Macro.Event.FireASAP(("fire " + param).Split());
	    return string.Empty;
    }

    private string MacroLock(string param)
    {
	    Lantaro.MyChild.Macro.Navigation.Lock(("lock " + param).Split());
	    return string.Empty;
    }

    private string MacroUnlock(string param)
    {
	    Lantaro.MyChild.Macro.Navigation.Unlock(("unlock " + param).Split());
	    return string.Empty;
    }

    private string MacroGoTo(string param)
    {
	    Lantaro.MyChild.Macro.Navigation.GoTo(("goto " + param).Split());
	    return string.Empty;
    }
    
    private string MacroShow(string param)
    {
	    // The interpolated string is joined the same way as the concatenations above before
	    // splitting.
	    Lantaro.MyChild.Macro.Panel.Show(($"show {param}").Split());
	    return string.Empty;
    }

    private string MacroHide(string param)
    {
	    Lantaro.MyChild.Macro.Panel.Hide(($"hide {param}").Split());
	    return string.Empty;
    }

    private string MacroToggle(string param)
    {
	    Lantaro.MyChild.Macro.Panel.Toggle(($"toggle {param}").Split());
	    return string.Empty;
    }

    private string MacroBreak(string param)
    {
	    Lantaro.MyChild.Macro.GameItemMacro.Break(($"break {param}").Split());
	    return string.Empty;
    }

    private string MacroEquip(string param)
    {
	    Lantaro.MyChild.Macro.GameItemMacro.Equip(($"equip {param}").Split());
	    return string.Empty;
    }

    private string MacroUnequip(string param)
    {
	    // The array passed here starts with "equip", the same word MacroEquip uses.
	    Lantaro.MyChild.Macro.GameItemMacro.Unequip(($"equip {param}").Split());
	    return string.Empty;
    }

    private string MacroChangeClothes(string param)
    {
	    Lantaro.MyChild.Macro.GameItemMacro.ChangeClothes(($"changeclothes {param}").Split());
	    return string.Empty;
    }
    
    private string MacroSetLive2DParamDirectly(string param)
    {
	    Lantaro.MyChild.Macro.Live2D.ParamDirectly(($"paramDirectly {param}").Split());
	    return string.Empty;
    }

    private string MacroPromptDialogue(string param)
    {
	    Lantaro.MyChild.Macro.Event.Prompt(($"prompt {param}").Split());
	    return string.Empty;
    }

    private string GetPropertyValue(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            return "Need to provide a game property name";
        }

        // The key is matched case-insensitively, so "childawaystate" resolves to the stored
        // "ChildAwayState" before the value is read.
        var name = GlobalProperties.GetKeys().FirstOrDefault(t => t.Equals(param, StringComparison.OrdinalIgnoreCase));
        if (name != null && GlobalProperties.Contains(name))
        {
            var value = GlobalProperties.Instance[name];
            // The property's Value is printed with its own ToString.
            return value.Value.ToString();
        }
        return $"Unable to parse property {param} to name";
    }
}
