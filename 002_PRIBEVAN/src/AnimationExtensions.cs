/*
 * Maps typed game properties onto Unity Animator parameters and reads clip states from a legacy
 * Animation component by position. SetVar and AddToVar pick the Animator call from the property's
 * Type. ToggleVar flips an existing bool parameter. All three log and return false when a request
 * can't be applied. GetClipAt and GetClipList walk the Animation's states in enumeration order, so
 * a given index names the same state in both.
 */
using System.Linq;
using System;

using UnityEngine;

using PRIBEVAN;

public static class AnimationExtensions
{
    public static bool SetVar(this Animator animator, IGameProperty property)
    {
        if (property.Type == typeof(int))
        {
            // Value is unboxed with a direct cast, so it must hold exactly an int here; a boxed
            // float or long would throw.
            animator.SetInteger(property.Name, (int)property.Value);
        }
        else if (property.Type == typeof(float))
        {
            animator.SetFloat(property.Name, (float)property.Value); 
        }
        else if (property.Type == typeof(bool))
        {
            animator.SetBool(property.Name, (bool)property.Value); 
        }
        else if (property.Type == typeof(string) || property.Type == null)
        {
            // A string or missing type is treated as a trigger, and the property's Value is never
            // read.
            animator.SetTrigger(property.Name);
        }
        else 
        {
            Log.Error("Events", "Animation Variable '" + property.Name + "' had an invalid type: <" + property.Type + "> Animator can only take 'Bools, Integers, Floats and Strings(Triggers)'");
            return false;
        }

        return true;
    }

    public static bool AddToVar(this Animator animator, IGameProperty property)
    {
        // a bit dicey...
        if (property.Type == typeof(int))
        {
            // Reads the parameter's current value and writes back the sum, e.g. a current 3 plus a
            // Value of 2 gives 5.
            animator.SetInteger(property.Name, animator.GetInteger(property.Name) + (int)property.Value);
        }
        else if (property.Type == typeof(float))
        {
            animator.SetFloat(property.Name, animator.GetFloat(property.Name) + (float)property.Value);      
        }
        else if (property.Type == typeof(bool))
        {
            Log.Error("Events", "Animation Variable of type Boolean, can't be added to");
            return false;
        }
        else if (property.Type == typeof(string) || property.Type == null)
        {
            // Triggers can't be added to
            Log.Error("Events", "Animation Trigger, can't be added to. It can only be Set/Invoked");
            return false;
        }
        else 
        {
            Log.Error("Events", "Animation Variable '" + property.Name + "' had an invalid type: <" + property.Type + "> Animator can only add to 'Integers and Floats'");
            return false;
        }

        return true;
    }

    public static bool ToggleVar(this Animator animator, string name)
    {
        // Passes only when a parameter with this name exists and is of Bool type; an int or
        // trigger with the same name is refused.
        if (!animator.parameters.Any(p => p.name == name && p.type == AnimatorControllerParameterType.Bool)) 
        {
            Log.Error("Events", "Animation Variable of type Boolean does not exist");        
            return false;
        }
          
        animator.SetBool(name, !animator.GetBool(name));

        return true;
    }

    public static bool IsNameHash(this Animation animation, string name, int hash)
    {
        return Animator.StringToHash(name) == hash;
    }

    public static AnimationState GetClipAt(this Animation animation, int index)
    {
        // Unity's bool conversion makes this catch both null and destroyed components.
        if (!animation)
        {
            return null;
        }

        int i = 0;

        foreach (AnimationState s in animation)
        {
            // Counts states as they are enumerated, so index 0 is the first state; a negative
            // index or one past the end falls through to null.
            if (i++ == index)
            {
                return s;
            }
        }

        return null;
    }

    public static AnimationClip GetClipClipAt(this Animation animation, int index)
    {
        return animation.GetClipAt(index).clip;
    }

    public static int GetClipList(this Animation animation, out string[] clipList)
    {
        int i = 0;
        // The array is sized from the clip count and filled in enumeration order, and the return
        // value is how many names were written.
        clipList = new string[animation.GetClipCount()];

        foreach (AnimationState state in animation)
        {
            clipList[i] = state.name;
            i++;
        }

        return i;
    }
}
