using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

/// <summary>
/// Counts what the player does and unlocks the achievements named in AchievementNameKeys through
/// SteamAchievements. Counters live in AchievementDataSave1 (Achievement_01.txt); the collected
/// ingredients, handcrafts and toys live in AchievementDataSave's lists (Achievement.txt), where an
/// entry whose value is its own name is not collected yet and a collected one holds "1".
/// Achievements with no key of their own are unlocked under the method's name.
/// </summary>
public class CheckAchievement : UnmanagedSingleton<CheckAchievement>, ISingleton
{
    private const string Collected = "1";

    private const string EatCountKey = "EatCount";
    private const string CookCountKey = "CookCount";
    private const string WashTubCountKey = "WashTubCount";
    private const string FishingCountKey = "FishingCount";
    private const string ShoppingCountKey = "ShoppingCount";
    private const string PickUpCountKey = "PickUpCount";
    private const string SchoolCountKey = "SchoolCount";
    private const string WorkOvertimeCountKey = "WorkOvertimeCount";
    private const string MendClothesCountKey = "MendClothesCount";
    private const string StorySkipCountKey = "StorySkipCount";
    private const string SunLightClanCountKey = "SunLightClanCount";
    private const string HairStylesKey = "HairStyles";
    private const string PlayBallKey = "playBall";
    private const string GameTimeKey = "GameTime";
    /// <summary>
    /// Kept in DataSave_GARLEDEX: "1" while every meal has been porridge, "0" once another food
    /// was eaten.
    /// </summary>
    private const string OnlyDrinkPorridgeKey = "OnlyDrinkPorridge";

    public override void OnInitialise()
    {
        base.OnInitialise();
        AchievementDataSave.InitData();
        // A first run has no lists yet, so they start with every entry not collected.
        if (AchievementDataSave.ingredient.Count == 0 && AchievementDataSave.handcraft.Count == 0 && AchievementDataSave.toy.Count == 0)
        {
            AchievementDataSave.WriteHandcraftToyIngredient();
        }
    }

    #region Counters

    private static int Increment(string key, int amount = 1)
    {
        int value = AchievementDataSave1.GetData_Int(key) + amount;
        AchievementDataSave1.SaveData(key, value.ToString());
        return value;
    }

    private static void Unlock(string id)
    {
        SteamAchievements.Instance.setAchievement(id);
    }

    /// <summary>
    /// Unlocks every achievement whose threshold the count has reached; thresholds and ids go in
    /// pairs.
    /// </summary>
    private static void UnlockReached(int count, int firstThreshold, string firstId, int secondThreshold, string secondId, int thirdThreshold, string thirdId)
    {
        if (count >= firstThreshold) Unlock(firstId);
        if (count >= secondThreshold) Unlock(secondId);
        if (count >= thirdThreshold) Unlock(thirdId);
    }

    private void CheckEatCount() { UnlockReached(AchievementDataSave1.GetData_Int(EatCountKey), 10, AchievementNameKeys.HungryHungry, 50, AchievementNameKeys.FillStomach, 100, AchievementNameKeys.Stuffed); }
    private void CheckCookCount() { UnlockReached(AchievementDataSave1.GetData_Int(CookCountKey), 1, AchievementNameKeys.TryToCook, 10, AchievementNameKeys.ExcellentCooking, 30, AchievementNameKeys.TopChef); }
    private void CheckWashTubCount() { UnlockReached(AchievementDataSave1.GetData_Int(WashTubCountKey), 1, AchievementNameKeys.CleanChild, 10, AchievementNameKeys.LoveBathe, 30, AchievementNameKeys.NeatFreak); }
    private void CheckFishingCount() { UnlockReached(AchievementDataSave1.GetData_Int(FishingCountKey), 1, AchievementNameKeys.FishingRookie, 10, AchievementNameKeys.AdvancedAngler, 30, AchievementNameKeys.FishingSuperstar); }
    private void CheckShoppingCount() { UnlockReached(AchievementDataSave1.GetData_Int(ShoppingCountKey), 1, AchievementNameKeys.StoreNewbie, 20, AchievementNameKeys.RegularCustomer, 50, AchievementNameKeys.SupermarketStar); }
    private void CheckPickUpCount() { UnlockReached(AchievementDataSave1.GetData_Int(PickUpCountKey), 1, AchievementNameKeys.YoungPicker, 10, AchievementNameKeys.OutdoorVeteran, 30, AchievementNameKeys.TalentedAdventurer); }
    private void CheckSchoolCount() { UnlockReached(AchievementDataSave1.GetData_Int(SchoolCountKey), 1, AchievementNameKeys.BeAStudent, 10, AchievementNameKeys.NoFunInSchool, 30, AchievementNameKeys.RefuseToSchool); }
    private void CheckWorkOvertimeCount() { UnlockReached(AchievementDataSave1.GetData_Int(WorkOvertimeCountKey), 1, AchievementNameKeys.StruggleForMoney, 5, AchievementNameKeys.OvertimeWorkaholic, 10, AchievementNameKeys.WorkExtreme); }
    private void CheckPlayBallCount() { UnlockReached(AchievementDataSave1.GetData_Int(PlayBallKey), 1, AchievementNameKeys.PlayTogether, 10, AchievementNameKeys.GrowUpTogether, 30, AchievementNameKeys.LikeToPlayWithMe); }

    #endregion

    #region Collections

    /// <summary>
    /// Marks the listed items the inventory holds as collected and returns how many of the list
    /// are collected.
    /// </summary>
    private static int CollectFrom(string listName, Dictionary<string, string> list, GameInventory inventory)
    {
        bool changed = false;
        foreach (var itemName in list.Keys.ToList())
        {
            if (list[itemName] != Collected && inventory != null && inventory.HaveItem(itemName))
            {
                list[itemName] = Collected;
                changed = true;
            }
        }
        if (changed)
        {
            AchievementDataSave.SaveData(listName, list);
        }
        return list.Values.Count(v => v == Collected);
    }

    private static void UnlockIfHeld(GameInventory inventory, string itemName, string id)
    {
        if (inventory != null && inventory.HaveItem(itemName))
        {
            Unlock(id);
        }
    }

    public void IngredientCountEndCheckAchievement(GameInventory inventory)
    {
        int count = CollectFrom("ingredient", AchievementDataSave.ingredient, inventory);
        if (count >= 1) Unlock(AchievementNameKeys.NewCook);
        if (count >= AchievementDataSave.ingredient.Count) Unlock(AchievementNameKeys.MasterCook);
    }

    public void HandcraftCountAchievement(GameInventory inventory)
    {
        int count = CollectFrom("handcraft", AchievementDataSave.handcraft, inventory);
        if (count >= 1) Unlock(AchievementNameKeys.Craftsman);
        if (count >= AchievementDataSave.handcraft.Count) Unlock(AchievementNameKeys.SkillfulCraftsman);
    }

    public void ToyCountAchievement(GameInventory inventory)
    {
        int count = CollectFrom("toy", AchievementDataSave.toy, inventory);
        if (count >= 1) Unlock(AchievementNameKeys.FirstToy);
        if (count >= AchievementDataSave.toy.Count) Unlock(AchievementNameKeys.ToyUnion);
    }

    public void CuteFoxToyAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "Fox", AchievementNameKeys.CuteFoxToy); }
    public void LittleTruckDriverAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "Car", AchievementNameKeys.LittleTruckDriver); }
    public void LovelyDollAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "Doll", AchievementNameKeys.LovelyDoll); }
    public void SensibleLovelyCuteAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "WoodBoat", AchievementNameKeys.AHeartfeltGift); }
    public void TakeMeToTheRiverAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "FishingRod", AchievementNameKeys.TakeMetotheRiver); }
    public void GoToTheParadeAchievement(GameInventory inventory) { UnlockIfHeld(inventory, "Flag", AchievementNameKeys.GoToTheParade); }
    public void HowThoughtfulOfYou(GameInventory inventory) { UnlockIfHeld(inventory, "Scarf", AchievementNameKeys.HowThoughtfulOfYou); }

    /// <summary>
    /// Any bag in the inventory counts.
    /// </summary>
    public void BackPackAchievement(GameInventory inventory)
    {
        if (inventory != null && inventory.ItemsByType(ItemType.Bag).Count > 0)
        {
            Unlock(AchievementNameKeys.GoTogether);
        }
    }

    #endregion

    #region Activities

    public void EatCountAchievement() { Increment(EatCountKey); CheckEatCount(); }
    public void CookDinnerAchievement() { Increment(CookCountKey); CheckCookCount(); }
    public void WashTubAchievement() { Increment(WashTubCountKey); CheckWashTubCount(); }
    public void GoFishingAchievement() { Increment(FishingCountKey); CheckFishingCount(); }
    public void PickUpAchievement() { Increment(PickUpCountKey); CheckPickUpCount(); }
    public void SchoolAchievement() { Increment(SchoolCountKey); CheckSchoolCount(); }
    public void WorkOverTimeAchievement() { Increment(WorkOvertimeCountKey); CheckWorkOvertimeCount(); }

    /// <summary>
    /// Counts the items bought.
    /// </summary>
    public void ShopingAchievement(int numItems) { Increment(ShoppingCountKey, numItems); CheckShoppingCount(); }

    /// <summary>
    /// The ball games are counted by PlayBallDetection before this is called.
    /// </summary>
    public void PlayBallAchievement() { CheckPlayBallCount(); }

    /// <summary>
    /// Counts clothes mended, that is crafts that create a piece of clothing.
    /// </summary>
    public void MendClothesCountAchievement(string createdItemName)
    {
        if (!(GameRules<MyChildRules>.Get<GameItem>(createdItemName, false) is ClothingItem))
        {
            return;
        }
        if (Increment(MendClothesCountKey) >= 3)
        {
            Unlock(AchievementNameKeys.Hard_workingandFrugal);
        }
    }

    /// <summary>
    /// Counts toys put away.
    /// </summary>
    public void SunLightClanAchievement()
    {
        Increment(SunLightClanCountKey);
        Unlock("SunLightClan");
    }

    /// <summary>
    /// Remembers which styles the child has had; all of them unlock the achievement.
    /// </summary>
    public void HairStylistAchievement(int styleIndex)
    {
        var tried = AchievementDataSave1.GetData_String(HairStylesKey).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        if (!tried.Contains(styleIndex.ToString()))
        {
            tried.Add(styleIndex.ToString());
            AchievementDataSave1.SaveData(HairStylesKey, string.Join(",", tried));
        }

        int styleCount = GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>(true).Count;
        if (styleCount > 0 && tried.Count >= styleCount)
        {
            Unlock(AchievementNameKeys.Hairstylist);
        }
    }

    /// <summary>
    /// The first comb gives the child a new look.
    /// </summary>
    public void FristCombAchievement(HairStyleItem style)
    {
        if (style != null)
        {
            Unlock(AchievementNameKeys.ToBeDifferent);
        }
    }

    /// <summary>
    /// The day that ends is the birthday when the child wears the birthday clothes.
    /// </summary>
    public void BrithdayAchievement(int day)
    {
        if (GlobalProperties.Get<string>("ActiveClothes", null) == "Birthday")
        {
            Unlock(AchievementNameKeys.HappyBirthday);
        }
    }

    /// <summary>
    /// Remembers whether every meal so far was porridge.
    /// </summary>
    public void OnlyDrinkPorridgeAchievement(string foodName)
    {
        bool isPorridge = !string.IsNullOrEmpty(foodName) && foodName.IndexOf("Porridge", StringComparison.OrdinalIgnoreCase) >= 0;
        if (!isPorridge)
        {
            DataSave_GARLEDEX.SaveData(OnlyDrinkPorridgeKey, "0");
        }
        else if (DataSave_GARLEDEX.GetData_String(OnlyDrinkPorridgeKey) != "0")
        {
            DataSave_GARLEDEX.SaveData(OnlyDrinkPorridgeKey, "1");
        }
    }

    /// <summary>
    /// Counts stories skipped.
    /// </summary>
    public void NeverSpeakStoryAchievement()
    {
        Increment(StorySkipCountKey);
    }

    public void PhotoCollectionAchievement(int pageCount)
    {
        if (pageCount >= 1) Unlock(AchievementNameKeys.FirstJournal);
        if (pageCount >= 20) Unlock(AchievementNameKeys.GrowthRecord);
    }

    public void DiaryAchievement(int pageCount)
    {
        UnlockReached(pageCount, 1, AchievementNameKeys.NewReader, 10, AchievementNameKeys.ExpertReader, 20, AchievementNameKeys.MasterReader);
    }

    public void GameTimeAchievement()
    {
        UnlockReached(AchievementDataSave1.GetData_Int(GameTimeKey), 3600, AchievementNameKeys.AccompanyChild, 5 * 3600, AchievementNameKeys.TimeFlies, 10 * 3600, AchievementNameKeys.TimeNeverReturns);
    }

    #endregion

    #region End of the game

    public void OnlyDrinkPorridgeAchievementEndCheck()
    {
        if (DataSave_GARLEDEX.GetData_String(OnlyDrinkPorridgeKey) == "1")
        {
            Unlock(AchievementNameKeys.InnutritiousAndMonotonousMeals);
        }
    }

    public void NeverWorkOvertimeAchievement()
    {
        if (AchievementDataSave1.GetData_Int(WorkOvertimeCountKey) == 0)
        {
            Unlock(AchievementNameKeys.Nine_to_FiveEverDay);
        }
    }

    public void NeverSpeakStoryEndCheckAchievement()
    {
        if (AchievementDataSave1.GetData_Int(StorySkipCountKey) > 0)
        {
            Unlock(AchievementNameKeys.NoiselessTime);
        }
    }

    public void GoToGermany()
    {
        Unlock("GoToGermany");
    }

    #endregion

    /// <summary>
    /// Unlocks again everything the stored counters have reached, for example after the
    /// achievements were reset on the platform.
    /// </summary>
    public void AchievementDetection()
    {
        CheckEatCount();
        CheckCookCount();
        CheckWashTubCount();
        CheckFishingCount();
        CheckShoppingCount();
        CheckPickUpCount();
        CheckSchoolCount();
        CheckWorkOvertimeCount();
        CheckPlayBallCount();
        GameTimeAchievement();
    }
}
