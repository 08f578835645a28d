/*
 * Keeps three string-to-string tables (ingredient, handcraft, toy) in static dictionaries and
 * saves them to Achievement.txt under the persistent data path, grouped in dataDic under those
 * names. InitData must run first: it creates the folder and an empty file when they are missing,
 * then LoadData parses the file into dataDic and points the three static fields at the loaded
 * tables. SaveData registers a table in dataDic and rewrites the whole file on each call.
 * WriteHandcraftToyIngredient resets the three tables to their default entries and saves each one.
 * All state is static, so every caller shares one copy.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class AchievementDataSave : MonoBehaviour
{
    /// <summary>
    /// Static initializer reads Application.persistentDataPath when the class is first used; the
    /// data file is path + "/Achievement.txt".
    /// </summary>
    private static string path = Application.persistentDataPath + "/SaveData";
    /// <summary>
    /// Maps a table name to its table. SaveData stores the dictionary object itself, so later edits
    /// to handcraft, toy or ingredient are written by the next SaveDicToFile.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> dataDic = new Dictionary<string, Dictionary<string, string>>();
    public static Dictionary<string, string> handcraft = new Dictionary<string, string>();
    public static Dictionary<string, string> toy = new Dictionary<string, string>();

    public static Dictionary<string, string> ingredient = new Dictionary<string, string>();

    public static Dictionary<string, string> isWirte = new Dictionary<string, string>();
    public static int Iswrite = 0;

    /// <summary>
    /// 获取数据键对存储，如果不存在则创建
    /// </summary>
    public static void InitData()
    {
        Debug.Log(path);
        // LoadData opens the file with File.OpenText, which throws on a missing file, so the file
        // is made sure of first.
        if (File.Exists(path + @"/Achievement.txt"))
        {
            LoadData();
        }
        else
        {
            Directory.CreateDirectory(path);
            //创建stream对象，并指定文件名
            File.Create(path + @"/Achievement.txt").Dispose();
            Debug.LogError("创建成功!");
            LoadData();


        }
    }

    /// <summary>
    /// Removes from each table every entry whose value is also one of that table's keys, using the
    /// key list taken before any removal, as with the default entries where key equals value. Keys
    /// are copied to a list first because removing from a Dictionary while enumerating it throws.
    /// </summary>
    static void RemoveDatic()
    {
        List<string> tmp2 = new List<string>();
        foreach (var item in ingredient)
        {
            tmp2.Add(item.Key);
        }
        for (int i = 0; i < tmp2.Count; i++)
        {
            if (tmp2.Contains(ingredient[tmp2[i]]))
            {
                ingredient.Remove(tmp2[i]);
            }
        }
        List<string> tmp = new List<string>();
        foreach (var item in handcraft)
        {
            tmp.Add(item.Key);
        }
        for (int i = 0; i < tmp.Count; i++)
        {
            if (tmp.Contains(handcraft[tmp[i]]))
            {
                handcraft.Remove(tmp[i]);
            }
        }
        List<string> tmp1 = new List<string>();
        foreach (var item in toy)
        {
            tmp1.Add(item.Key);
        }
        for (int i = 0; i < tmp1.Count; i++)
        {
            if (tmp1.Contains(toy[tmp1[i]]))
            {
                toy.Remove(tmp1[i]);
            }
        }
    }

    /// <summary>
    /// 更改手工，道具，食谱到初始值
    /// </summary>
    public static void WriteHandcraftToyIngredient()
    {
        // Dictionary.Add throws ArgumentException on a key that is already present, so the
        // defaults below rely on RemoveDatic having taken out every entry with those keys.
        RemoveDatic();
        ingredient.Add("BerriesIngredient", "BerriesIngredient");
        ingredient.Add("CakeIngredient", "CakeIngredient");
        ingredient.Add("ChristmasHamIngredient", "ChristmasHamIngredient");
        ingredient.Add("CodIngredient", "CodIngredient");
        ingredient.Add("FishpuddingIngredient", "FishpuddingIngredient");
        ingredient.Add("HerringIngredient", "HerringIngredient");
        ingredient.Add("LambIngredient", "LambIngredient");
        ingredient.Add("MushroomIngredient", "MushroomIngredient");
        ingredient.Add("SausageIngredient", "SausageIngredient");
        ingredient.Add("SildegrynIngredient", "SildegrynIngredient");
        ingredient.Add("OrretIngridient", "OrretIngridient");

        handcraft.Add("Fox", "Fox");
        handcraft.Add("WoodBoat", "WoodBoat");
        handcraft.Add("Scarf", "Scarf");
        handcraft.Add("FishingRod", "FishingRod");

        toy.Add("Fox", "Fox");
        toy.Add("Car", "Car");
        toy.Add("Doll", "Doll");
        toy.Add("Ball", "Ball");

        // Each SaveData call rewrites the whole file, so it is written three times here.
        SaveData("ingredient", ingredient);
        SaveData("handcraft", handcraft);
        SaveData("toy", toy);
    }
    // 保存总的数据
    public static void SaveData(string key, Dictionary<string, string> value)
    {
        if (dataDic.ContainsKey(key))
        {
            dataDic[key] = value;
        }
        else
        {
            dataDic.Add(key, value);
        }
        SaveDicToFile();
    }
    /// <summary>
    /// 存储数据到txt文件
    /// </summary>
    public static void SaveDicToFile()
    {
        // Builds one string: for each table its name, '%', then "key:value " per entry, then '|'.
        // For dataDic {toy: {Car: Car}} the text is "toy%Car:Car |". Keys and values must not
        // contain '%', ':', ' ' or '|', since LoadData splits on them.
        string a = string.Empty;
        foreach (var item in dataDic)
        {
            a += item.Key;
            a += "%";
            foreach (var item1 in item.Value)
            {
                a += item1.Key;
                a += ":";
                a += item1.Value;
                a += " ";
            }
            a += "|";
        }
        Debug.Log(a);
        FileInfo file = new FileInfo(path + @"/Achievement.txt");
        // FileInfo.CreateText creates or truncates the file, so the old contents are replaced
        // entirely.
        StreamWriter sw = file.CreateText();
        sw.Write(a);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// 状态初始化，文件中如果有内容则从文件中读取
    /// </summary>
    public static void LoadData()
    {
        //读取stream对象
        StreamReader sr = null;
        sr = File.OpenText(path + @"/Achievement.txt");
        string a = sr.ReadToEnd();
        if (a != null)
        {
            Debug.Log(a);

            // Splitting "toy%Car:Car |" on '|' gives "toy%Car:Car " and a trailing empty piece;
            // empty pieces only log a message.
            string[] dataArr1 = a.Split(new char[] { '|' });
            // Cleared so the file's tables fully replace any already held in memory.
            dataDic.Clear();
            for (int i = 0; i < dataArr1.Length; i++)
            {
                if (dataArr1[i] != string.Empty)
                {
                    // A segment without '%', an entry without ':', or a repeated key raises an
                    // exception that is rethrown to the caller, leaving dataDic partly filled.
                    try
                    {
                        Dictionary<string, string> child = new Dictionary<string, string>();
                        string[] chArr = dataArr1[i].Split(new char[] { '%' });
                        string[] valArr = chArr[1].Split(new char[] { ' ' });
                        for (int j = 0; j < valArr.Length; j++)
                        {
                            if (valArr[j] != string.Empty)
                            {
                                string[] kvArr = valArr[j].Split(new char[] { ':' });
                                child.Add(kvArr[0], kvArr[1]);
                            }
                        }
                        dataDic.Add(chArr[0], child);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    Debug.Log("text文件为空");
                }
            }
        }
        // The static fields are pointed at the loaded dictionary objects, so they and dataDic
        // share the same tables; a table absent from the file keeps its current contents.
        if (dataDic.ContainsKey("handcraft"))
        {
            handcraft = dataDic["handcraft"];
        }
        if (dataDic.ContainsKey("ingredient"))
        {
            ingredient = dataDic["ingredient"];
        }
        if (dataDic.ContainsKey("toy"))
        {
            toy = dataDic["toy"];
        }
        sr.Close();
        sr.Dispose();

        // Runs after every load, including the one InitData triggers.
        AchievementDataSave1.InitData();
    }
}
