/*
 * Holds key/value settings in parallel serialized lists, one key list and one value list per type.
 * Static getters read them through the last-awakened instance. Each getter returns the value at
 * the key's index, or the caller's default when the key list is null or lacks the key. Update
 * raises the static Updated event every frame while isLoadedData is true and anything is
 * subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DalbetraSettings : MonoBehaviour
{
    public List<string> _doubleKeys;
    public List<double> _doubleValues;
    public List<string> _floatKeys;
    public List<float> _floatValues;
    public List<string> _intKeys;
    public List<int> _intValues;
    public List<string> _stringKeys;
    public List<string> _stringValues;
    public List<string> _boolKeys;
    public List<bool> _boolValues;
    bool isLoadedData = false;
    static private DalbetraSettings _instance;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The static members read through this field, so they throw if called before any instance
        // has run Awake. A later instance replaces an earlier one.
        _instance = this;
    }

    void Update()
    {
        if (isLoadedData && Updated != null)
        {
            Updated();
        }
    }


    public delegate void UpdatedEventHandler();
    public static event UpdatedEventHandler Updated;

    /// <summary>
    /// Tags each lookup in the console with the class name in green rich text.
    /// </summary>
    static void Logger(string msg)
    {
        Debug.Log(string.Format("<color=green>[DalbetraSettings]{0}</color>", msg));
    }


    public static double GetDouble(string _key, double _defaultValue = 0)
    {
        Logger("GetDouble-" + _key);
        if (_instance._doubleKeys != null && _instance._doubleKeys.Contains(_key))
        {
            // Keys and values are matched by position, so _doubleValues must be at least as long
            // as _doubleKeys. With duplicate keys, IndexOf picks the first.
            return _instance._doubleValues[_instance._doubleKeys.IndexOf(_key)];
        }
        return _defaultValue;
    }

    public static string GetString(string _key, string _defaultValue = "")
    {
        Logger("GetString-" + _key);
        if (_instance._stringKeys != null && _instance._stringKeys.Contains(_key))
        {
            return _instance._stringValues[_instance._stringKeys.IndexOf(_key)];
        }
        return _defaultValue;
    }

    public static float GetFloat(string _key, float _defaultValue = 0f)
    {
        Logger("GetFloat-" + _key);
        if (_instance._floatKeys != null && _instance._floatKeys.Contains(_key))
        {
            return _instance._floatValues[_instance._floatKeys.IndexOf(_key)];
        }
        return _defaultValue;
    }

    public static int GetInt(string _key, int _defaultValue = 0)
    {
        Logger("GetInt-" + _key);
        if (_instance._intKeys != null && _instance._intKeys.Contains(_key))
        {
            return _instance._intValues[_instance._intKeys.IndexOf(_key)];
        }
        return _defaultValue;
    }

    public static bool GetBool(string _key, bool _defaultValue = false)
    {
        Logger("GetInt-" + _key);
        if (_instance._boolKeys != null && _instance._boolKeys.Contains(_key))
        {
            return _instance._boolValues[_instance._boolKeys.IndexOf(_key)];
        }
        return _defaultValue;
    }

    public static int GetCount()
    {
        Logger("GetCount");
        // Sums the sizes of the double, float, int and string key lists, counting a null list as
        // zero; bool keys are not included.
        int count = 0;
        count += _instance._doubleKeys != null ? _instance._doubleKeys.Count : 0;
        count += _instance._floatKeys != null ? _instance._floatKeys.Count : 0;
        count += _instance._intKeys != null ? _instance._intKeys.Count : 0;
        count += _instance._stringKeys != null ? _instance._stringKeys.Count : 0;
        return count;
    }
    public static string[] GetKeys()
    {
        Logger("GetCount");
        _instance._doubleKeys.ToArray();
        return new string[]{};
    }


    public static bool HasKey(string key)
    {
        Logger("HasKey-" + key);
        // Searches the same four lists as GetCount, so a key held only among the bool keys yields
        // false.
        if ((_instance._doubleKeys != null && _instance._doubleKeys.Contains(key)) ||
            (_instance._floatKeys != null && _instance._floatKeys.Contains(key)) ||
            (_instance._intKeys != null && _instance._intKeys.Contains(key)) ||
            (_instance._stringKeys != null && _instance._stringKeys.Contains(key)))
        {
            return true;
        }
        return false;
    }
}
