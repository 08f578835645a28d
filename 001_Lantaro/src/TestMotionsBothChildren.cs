/*
 * Test UI that fills three dropdowns from the Live2D mapping dictionaries and applies the selected
 * entry to every LAppModelProxy in the scene. The motion dropdown lists dictionary values, which
 * are passed on directly. The mood and parameter dropdowns list keys, which are mapped through
 * their dictionaries when applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TestMotionsBothChildren : MonoBehaviour
{
    public Dropdown dropdownMotion;
    public Dropdown dropdownMood;
    public Dropdown dropdownParam;

    private void Start()
    {
        if (dropdownMotion != null)
        {
            dropdownMotion.ClearOptions();
            dropdownMotion.AddOptions(Live2DDictionaryMapping.Live2DMotionDictionary.Values.ToList());
        }

        if (dropdownMood != null)
        {
            dropdownMood.ClearOptions();
            dropdownMood.AddOptions(Live2DDictionaryMapping.Live2DMoodDictionary.Keys.ToList());
        }

        if (dropdownParam != null)
        {
            dropdownParam.ClearOptions();
            dropdownParam.AddOptions(Live2DDictionaryMapping.Live2DParameterDictionary.Keys.ToList());
        }
    }

    public void PlayMotion()
    {
        // Reads the label of the selected option; an empty label skips the call.
        var key = dropdownMotion.options[dropdownMotion.value].text;
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        // The scene is searched on each call, so models spawned later are included.
        LAppModelProxy[] modelList = FindObjectsOfType<LAppModelProxy>();
        foreach (var model in modelList)
        {
            if (model != null)
            {
                model.StartRandomMotion(key, LAppDefine.PRIORITY_FORCE);
            }
        }
    }

    public void PlayMood()
    {
        var key = dropdownMood.options[dropdownMood.value].text;
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        LAppModelProxy[] modelList = FindObjectsOfType<LAppModelProxy>();
        foreach (var model in modelList)
        {
            // Looks up the expression name for the selected key and appends the .exp.json suffix,
            // so a key mapped to smile becomes smile.exp.json.
            var name = Live2DDictionaryMapping.Live2DMoodDictionary[key] + ".exp.json";
            if (model != null)
            {
                model.SetExpression(name);
            }
        }
    }

    public void SetParam(float value)
    {
        var key = dropdownParam.options[dropdownParam.value].text;
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        LAppModelProxy[] modelList = FindObjectsOfType<LAppModelProxy>();
        foreach (var model in modelList)
        {
            var paramName = Live2DDictionaryMapping.Live2DParameterDictionary[key];
            if (model != null)
            {
                // The same value goes to the mapped parameter on each model's underlying model
                // object.
                model.GetModel().UpdateParam(paramName, value);
            }
        }
    }
}
