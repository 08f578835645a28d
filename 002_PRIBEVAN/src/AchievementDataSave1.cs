/*
 * Keeps a static string-to-string map of achievement data and mirrors it in one text file,
 * Achievement_01.txt, in a SaveData folder under Unity's persistentDataPath. InitData must run
 * first: it makes sure the folder and file exist, then LoadData parses the file into dataDic.
 * SaveData updates one entry and rewrites the whole file from dataDic, and ClearData empties both.
 * The typed getters read only dataDic, never the file, so they return whatever was last loaded or
 * saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AchievementDataSave1 : MonoBehaviour
{
    public static string savePath = "%USERPROFILE%/AppData/LocalLow/dalbetra/My Child Lebensborn";
    /// <summary>
    /// Evaluated once, when the class is first used; every file operation here builds its file name
    /// from it.
    /// </summary>
    private static string path= Application.persistentDataPath+"/SaveData" ;

    /// <summary>
    /// Shared by all callers; entries written straight into it reach the file only on the next
    /// SaveDataToFile.
    /// </summary>
    public static Dictionary<string, string> dataDic = new Dictionary<string, string>();


    public static void InitData()
    {
        Debug.Log(path);
        if (File.Exists(path + "/Achievement_01.txt"))
        {
            LoadData();
        }
        else
        {
            Directory.CreateDirectory(path);
            // File.Create returns an open stream; disposing it at once releases the handle so
            // LoadData can open the new empty file.
            File.Create(path + "/Achievement_01.txt").Dispose();
            LoadData();
        }
    }
    public static void LoadData()
    {
        StreamReader reader = null;
        reader = File.OpenText(path + "/Achievement_01.txt");
        string data = reader.ReadToEnd();
        // An empty file leaves dataDic exactly as it was, without clearing it.
        if (data != string.Empty)
        {
            Debug.Log(data);
            // The file holds entries as key%value, each ended by '|'. For "A%1|B%2|" the split
            // gives "A%1", "B%2" and a trailing empty piece, which the check below skips.
            string[] params1 = data.Split('|');
            dataDic.Clear();
            Debug.Log(params1.Length);
            for (int i = 0; i < params1.Length; i++)
            {
                if (params1[i] != string.Empty)
                {
                    // An entry with no '%' (index 1 is out of range) or with a key already added
                    // throws here and is dropped without notice; a value containing a further '%'
                    // keeps only the text before it.
                    try
                    {
                        string[] params2 = params1[i].Split('%');
                        dataDic.Add(params2[0], params2[1]);
                    }
                    catch
                    {
                    }
                }
                else
                {

                }
            }
        }
        else
        {
            
        }

        Debug.Log(dataDic.Count);
       
        reader.Close();
        reader.Dispose();
    }

    public static void SaveData(string key, string value)
    {
        if (dataDic.ContainsKey(key))
        {
            dataDic[key] = value;
        }
        else
        {
            dataDic.Add(key, value);
        }

        // Inserts or replaces the entry, then rewrites the entire file, so each call serialises
        // all of dataDic.
        SaveDataToFile();

    }
    public static void SaveDataToFile()
    {
        // Neither keys nor values may contain '%' or '|', or the file will not parse back into the
        // same entries. Example: {A:1, B:2} is written as "A%1|B%2|".
        string s = string.Empty;
        foreach (KeyValuePair<string, string> vk in dataDic)
        {
            s += vk.Key;
            s += "%";
            s += vk.Value;
            s += "|";
        }

        FileInfo info = new FileInfo(path + "/Achievement_01.txt");
        // CreateText overwrites any existing file, so afterwards the file matches dataDic exactly.
        StreamWriter writer = info.CreateText();
        writer.Write(s);
        writer.Close();
        writer.Dispose();
    }

    /// <summary>
    /// Empties dataDic and truncates the file to zero length; a later LoadData then leaves dataDic
    /// unchanged.
    /// </summary>
    public static void ClearData()
    {
        dataDic.Clear();

        FileInfo info = new FileInfo(path + "/Achievement_01.txt");
        StreamWriter writer = info.CreateText();
        writer.Write(string.Empty);
        writer.Close();
        writer.Dispose();
    }



    /// <summary>
    /// A missing key yields 0; a stored value that is not an integer makes int.Parse throw
    /// FormatException.
    /// </summary>
    public static int GetData_Int(string key)
    {
        if (dataDic.ContainsKey(key))
        {
            return int.Parse(dataDic[key]);
        }
        else
        {
            return 0;
        }

    }

    public static int GetData_Int(string key, int defaultValue)
    {
        if (dataDic.ContainsKey(key))
        {
            return int.Parse(dataDic[key]);
        }
        else
        {
            return defaultValue;
        }

    }

    public static string GetData_String(string key)
    {
        if (dataDic.ContainsKey(key))
        {
            return dataDic[key];
        }
        else
        {
            return string.Empty;
        }
    }
    public static string GetData_String(string key, string defaultValue)
    {
        if (dataDic.ContainsKey(key))
        {
            return dataDic[key];
        }
        else
        {
            return defaultValue;
        }
    }


    /// <summary>
    /// Unlike the other getters, a missing key throws KeyNotFoundException here, and float.Parse
    /// reads the text using the current culture.
    /// </summary>
    public static float GetData_Float(string key)
    {
        return float.Parse(dataDic[key]);
    }

    public static float GetData_Float(string key, float defaultValue)
    {
        if (dataDic.ContainsKey(key))
        {
            return float.Parse(dataDic[key]);
        }
        else
        {
            return defaultValue;
        }
    }
}
