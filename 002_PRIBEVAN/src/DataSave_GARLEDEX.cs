/*
 * Holds the general game data as a static key-value map backed by data.txt in a SaveData folder
 * under Unity's persistentDataPath, using the same key%value| text format as the achievement
 * store. InitData creates the folder and an empty file when they are missing, then calls LoadData.
 * LoadData parses the file into dataDic and finally calls AchievementDataSave.InitData, so a
 * single initialisation starts both stores. SaveData updates one entry and rewrites the whole
 * file, while the getters read only the in-memory map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DataSave_GARLEDEX : MonoBehaviour
{
    public static string savePath = "%USERPROFILE%/AppData/LocalLow/dalbetra/My Child Lebensborn";
    private static string path= Application.persistentDataPath+"/SaveData" ;

    public static Dictionary<string, string> dataDic = new Dictionary<string, string>();


    public static void InitData()
    {
        Debug.Log(path);
        if (File.Exists(path + "/data.txt"))
        {
            LoadData();
        }
        else
        {
            Directory.CreateDirectory(path);
            // Dispose releases the handle returned by File.Create before LoadData reopens the
            // file.
            File.Create(path + "/data.txt").Dispose();
            LoadData();
        }
    }
    public static void LoadData()
    {
        StreamReader reader = null;
        reader = File.OpenText(path + "/data.txt");
        string data = reader.ReadToEnd();
        // An empty file leaves dataDic as it was.
        if (data != string.Empty)
        {
            string[] params1 = data.Split('|');
            dataDic.Clear();
            for (int i = 0; i < params1.Length; i++)
            {
                if (params1[i] != string.Empty)
                {
                    try
                    {
                        // A piece without '%', or one whose key is already present, throws and is
                        // skipped silently.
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
        reader.Close();
        reader.Dispose();

        // Runs after the reader is closed, whether or not the file held any data.
        AchievementDataSave.InitData();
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

        SaveDataToFile();

    }
    public static void SaveDataToFile()
    {
        // Builds text such as "A%1|B%2|"; keys and values must not contain '%' or '|'.
        string s = string.Empty;
        foreach (KeyValuePair<string, string> vk in dataDic)
        {
            s += vk.Key;
            s += "%";
            s += vk.Value;
            s += "|";
        }

        FileInfo info = new FileInfo(path + "/data.txt");
        // CreateText replaces the file's contents with the new text.
        StreamWriter writer = info.CreateText();
        writer.Write(s);
        writer.Close();
        writer.Dispose();
    }



    /// <summary>
    /// Unlike the achievement store's version, a missing key throws KeyNotFoundException here
    /// instead of returning 0.
    /// </summary>
    public static int GetData_Int(string key)
    {
        return int.Parse(dataDic[key]);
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
    /// Also throws on a missing key; use the overload with a default when the key may be absent.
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
