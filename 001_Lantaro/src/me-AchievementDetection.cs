/*
 * Small components that feed achievement checks. Event methods forward to
 * CheckAchievement.Instance, PlayBallDetection counts ball plays in AchievementDataSave1, and
 * GameTimeDetection accumulates play time in seconds under "GameTime". GameTimeContinue records a
 * start time and GameTimePause adds the elapsed span, so the two are called in pairs.
 * ResetSteamAchievement clears Steam and local achievement data and provides debug triggers.
 */
using System.Collections;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

//记录工作加班次数
public class WorkOvertimeCount : MonoBehaviour
{
    public void WorkOvertimeEvent()
    {
        CheckAchievement.Instance.WorkOverTimeAchievement();
    }
}



//玩具放入后检测收集玩具数量成就
public class SunLightClanDetection : MonoBehaviour
{
    public void SunLightClanEvent()
    {
        CheckAchievement.Instance.SunLightClanAchievement();
        // The inventory is read once and the same object is passed to each inventory-based check.
        GameInventory ingredientList = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false);
        CheckAchievement.Instance.IngredientCountEndCheckAchievement(ingredientList);
        CheckAchievement.Instance.ToyCountAchievement(ingredientList);
        CheckAchievement.Instance.BackPackAchievement(ingredientList);
        CheckAchievement.Instance.CuteFoxToyAchievement(ingredientList);
        CheckAchievement.Instance.LittleTruckDriverAchievement(ingredientList);
        CheckAchievement.Instance.LovelyDollAchievement(ingredientList);
        CheckAchievement.Instance.SensibleLovelyCuteAchievement(ingredientList);
        CheckAchievement.Instance.TakeMeToTheRiverAchievement(ingredientList);
        CheckAchievement.Instance.GoToTheParadeAchievement(ingredientList);
        CheckAchievement.Instance.HowThoughtfulOfYou(ingredientList);
    }
}


//剧情跳过检测成就
public class SpeakStoryCount : MonoBehaviour
{
    private int count;

    public void SpeakStoryEvent()
    {
        count++;
        Debug.LogError("Count" + count);
        // The count lives only in this instance and is not saved. Calls 3, 6 and 9 each trigger
        // the check, and the count is reset after each one.
        if (count == 3)
        {
            count = 0;
            CheckAchievement.Instance.NeverSpeakStoryAchievement();
        }
    }
}


//玩球次数成就检测
public class PlayBallDetection : MonoBehaviour
{
    int playBallCount;

    private Transform ball_Active;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        var livingRoom = transform.FindParent("LivingRoom");
        ball_Active = livingRoom.Find("Ball_Active");
    }

    void OnEnable()
    {
        // Init is repeated here because OnEnable runs before Start on the first activation.
        Init();
        if (gameObject.activeSelf)
        {
            // Each enable adds one to "playBall" before it is read back, so a stored 4 becomes 5
            // and then PlayBallAchievement runs.
            AchievementDataSave1.SaveData("playBall", (AchievementDataSave1.GetData_Int("playBall") + 1).ToString());
        }

        playBallCount = AchievementDataSave1.GetData_Int("playBall");
        Debug.LogError("玩球次数  : " + playBallCount);
        CheckAchievement.Instance.PlayBallAchievement();
    }

    // Update is called once per frame
    void Update()
    {

    }
}


//游戏时间检测以及计算
public class GameTimeDetection : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances. Until GameTimeContinue runs it stays 0, so a pause
    /// measures from application start.
    /// </summary>
    public static float gameStartTime = 0;
    public static float gameEndTime;
    public static float gameDuringTime;
    /// <summary>
    /// Waits 100 seconds and then logs the stored total once.
    /// </summary>
    public IEnumerator GameTimeDebug()
    {
        yield return new WaitForSeconds(100);
        Debug.LogError("游戏运行时间   :" + AchievementDataSave1.GetData_Int("GameTime"));
    }

    public void InitAchievement()
    {
        CheckAchievement.Instance.AchievementDetection();
    }

    public static void GameTimePause()
    {
        gameEndTime = Time.realtimeSinceStartup;
        gameDuringTime = gameEndTime - gameStartTime;
        // The int cast truncates the elapsed time, so 125.9 s adds 125 and the fraction is lost on
        // every pause.
        AchievementDataSave1.SaveData("GameTime", (AchievementDataSave1.GetData_Int("GameTime") + (int) gameDuringTime).ToString());
        Debug.LogError(string.Format("本次游戏运行{0}秒，换算为{1}分,总时长{2}分", gameDuringTime, gameDuringTime / 60,
            AchievementDataSave1.GetData_Int("GameTime") / 60));
    }

    public static void GameTimeContinue()
    {
        gameStartTime = Time.realtimeSinceStartup;
        Debug.LogError(string.Format("目前总时长{0}分", AchievementDataSave1.GetData_Int("GameTime") / 60));
    }

    public void GameTimeReset()
    {
        AchievementDataSave1.SaveData("GameTime", 0.ToString());
        GameTimeContinue();
    }

    private void Awake()
    {
        //客户更新版本导致的计时缩减问题处理
        if (!PlayerPrefs.HasKey("ResetGameTimeFormat")) PlayerPrefs.SetInt("ResetGameTimeFormat", 0);
        // Runs only while the flag is 0. It sets the flag to 1 first, then integer-divides the
        // stored GameTime by 58, for example turning 5800 into 100. Later launches take the else
        // branch.
        if (PlayerPrefs.GetInt("ResetGameTimeFormat") == 0)
        {
            PlayerPrefs.SetInt("ResetGameTimeFormat", 1);
            AchievementDataSave1.SaveData("GameTime", (AchievementDataSave1.GetData_Int("GameTime") / 58).ToString());
            Debug.LogError("重置计时时长与计算格式,重置后GameTime为："+ AchievementDataSave1.GetData_Int("GameTime") +"秒");
        }
        else
        {
            AchievementDataSave1.SaveData("GameTime", AchievementDataSave1.GetData_Int("GameTime").ToString());
            Debug.LogError(string.Format("目前总时长{0}分", AchievementDataSave1.GetData_Int("GameTime") / 60));
        }
    }
}


//常驻的游戏计时对象
public class GameTimeGARLEDEX : MonoBehaviour
{
    private GameTimeDetection gTd;

    void Awake()
    {
        gTd = GetComponent<GameTimeDetection>();
        // A missing GameTimeDetection is only logged, and the object persists anyway.
        if (!gTd)
        {
            Debug.LogError("GameTimeDetection is MISSING!");
        }
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}


//测试成就实现用
public class TestShowAchievement : MonoBehaviour
{
    void OnGUI()
    {
    }
}


//清除成就重新开启一轮游戏
public class ResetSteamAchievement : MonoBehaviour
{
    public void ResetAchievement()
    {
        // Steam achievements are reset first, then the local achievement data is cleared.
        SteamAchievements.Instance.resetAchievement();
        AchievementDataSave1.ClearData();
    }

    public void NineToFiveAchDebug()
    {
        CheckAchievement.Instance.NeverWorkOvertimeAchievement();
    }


    public void GrowUpAchDebug()
    {
        CheckAchievement.Instance.PlayBallAchievement();
    }

    public void SchoolAchDebug()
    {
        CheckAchievement.Instance.SchoolAchievement();
    }

    public void GameTimeAchDebug()
    {
        CheckAchievement.Instance.GameTimeAchievement();
    }

    public void GameTimePlus()
    {
        // Adds 600 seconds, which the log shows as 10 more minutes.
        AchievementDataSave1.SaveData("GameTime", (AchievementDataSave1.GetData_Int("GameTime") + 600).ToString());
        Debug.LogError("CurrentGameTime：" + AchievementDataSave1.GetData_Int("GameTime") + "; 分钟：" +
                       AchievementDataSave1.GetData_Int("GameTime") / 60);
    }
}
