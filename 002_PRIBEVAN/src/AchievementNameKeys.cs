/*
 * Gathers the achievement identifiers as public static strings, each holding exactly the same text
 * as its field name, so code can refer to an achievement through a field rather than a hand-typed
 * literal. The class has no methods or instance state and serves only as a set of named values.
 * None of the values contains '%' or '|', the separators used by the save classes in this
 * document, so any of them can serve as a key there without breaking that file format.
 */
using UnityEngine;


/// <summary>
/// The class itself is not static, but every member is, so nothing needs an instance.
/// </summary>
public class AchievementNameKeys
{
    /// <summary>
    /// These fields are neither const nor readonly: any code can reassign one at run time, and
    /// every later read then returns the new text. Changing a value's text, rather than the field
    /// name, changes the key that code looks up, so data already stored under the old text would no
    /// longer be found through this field.
    /// </summary>
    public static string HappyBirthday = "HappyBirthday";
    public static string OutOfTheBlue = "OutOfTheBlue";
    public static string GoTogether = "GoTogether";
    public static string WishComesTrue = "WishComesTrue";
    public static string ToBeDifferent = "ToBeDifferent";
    public static string CuteFoxToy = "CuteFoxToy";
    public static string LittleTruckDriver = "LittleTruckDriver";
    public static string LovelyDoll = "LovelyDoll";
    public static string AHeartfeltGift= "AHeartfeltGift";
    public static string HowThoughtfulOfYou = "HowThoughtfulOfYou";
    public static string TakeMetotheRiver = "TakeMetotheRiver";
    public static string GoToTheParade = "GoToTheParade";
    public static string NewReader = "NewReader";
    public static string ExpertReader = "ExpertReader";
    public static string MasterReader = "MasterReader";
    public static string BitMemory = "BitMemory";
    public static string BitterGrowth = "BitterGrowth";
    public static string PainfulPast = "PainfulPast";
    public static string FirstJournal = "FirstJournal";
    public static string GrowthRecord = "GrowthRecord";
    public static string NoPlaceToGo = "NoPlaceToGo";
    public static string NewCook = "NewCook";
    public static string MasterCook = "MasterCook";
    public static string Craftsman = "Craftsman";
    public static string SkillfulCraftsman = "SkillfulCraftsman";
    public static string FinancialExperts = "FinancialExperts";
    /// <summary>
    /// The underscores are part of the key text and must be matched exactly.
    /// </summary>
    public static string Hard_workingandFrugal = "Hard_workingandFrugal";
    public static string RichAndAffluence = "RichAndAffluence";
    public static string FirstToy = "FirstToy";
    public static string ToyUnion = "ToyUnion";
    public static string HereTodayGoneTomorrow = "HereTodayGoneTomorrow";
    public static string AccompanyChild = "AccompanyChild";
    public static string TimeFlies = "TimeFlies";

    /// <summary>
    /// The second group follows the same rule: each value repeats its field name character for
    /// character.
    /// </summary>
    public static string CleanChild = "CleanChild";
    public static string LoveBathe = "LoveBathe";
    public static string NeatFreak = "NeatFreak";
    public static string HungryHungry = "HungryHungry";
    public static string FillStomach = "FillStomach";
    public static string Stuffed = "Stuffed";
    public static string FishingRookie = "FishingRookie";
    public static string AdvancedAngler = "AdvancedAngler";
    public static string FishingSuperstar = "FishingSuperstar";
    public static string StoreNewbie = "StoreNewbie";
    public static string RegularCustomer = "RegularCustomer";
    public static string SupermarketStar = "SupermarketStar";
    public static string YoungPicker = "YoungPicker";
    public static string OutdoorVeteran = "OutdoorVeteran";
    public static string TalentedAdventurer = "TalentedAdventurer";
    public static string BeAStudent = "BeAStudent";
    public static string NoFunInSchool = "NoFunInSchool";
    public static string RefuseToSchool = "RefuseToSchool";
    public static string StruggleForMoney = "StruggleForMoney";
    public static string OvertimeWorkaholic = "OvertimeWorkaholic";
    public static string WorkExtreme = "WorkExtreme";
    public static string PlayTogether = "PlayTogether";
    public static string GrowUpTogether = "GrowUpTogether";
    public static string LikeToPlayWithMe = "LikeToPlayWithMe";
    public static string TryToCook = "TryToCook";
    public static string ExcellentCooking = "ExcellentCooking";
    public static string TopChef = "TopChef";
    public static string Hairstylist = "Hairstylist";
    public static string HappySleep = "HappySleep";
    public static string DreamGuardian = "DreamGuardian";
    public static string NoiselessTime = "NoiselessTime";
    public static string TimeNeverReturns = "TimeNeverReturns";
    /// <summary>
    /// Long names are kept whole; the key is the full field name with no shortening.
    /// </summary>
    public static string AreYouTakingGoodCareOfChild = "AreYouTakingGoodCareOfChild";
    public static string Nine_to_FiveEverDay = "Nine_to_FiveEverDay";
    public static string Hand_to_MouthLifeStyle = "Hand_to_MouthLifeStyle";
    public static string InnutritiousAndMonotonousMeals = "InnutritiousAndMonotonousMeals";
    public static string StrictParent = "StrictParent";
}
