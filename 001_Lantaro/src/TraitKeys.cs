/// <summary>
/// Holds 216 string constants, one per line, whose values each repeat their identifier exactly, so
/// all values are distinct. They are listed alphabetically without regard to case, and many stems
/// come in families marked by suffixes such as Hardened, Immediate, Long, Permanent, Early/Late or
/// a trailing number, with each family member an independent string. Because the fields are const,
/// their text is inlined into every caller at compile time; changing a value means recompiling
/// callers, while renaming an identifier alone changes no value seen at run time.
/// </summary>
public static class TraitKeys
{
    /// <summary>
    /// AbuseDrawingFound here and DrawingAbuse further down are unrelated strings despite sharing
    /// words; neither contains the other.
    /// </summary>
    public const string AbuseDrawingFound = "AbuseDrawingFound";
    public const string AcedTest = "AcedTest";
    /// <summary>
    /// AcedTestOvertime begins with AcedTest, so a StartsWith test on AcedTest matches both, while
    /// an equality test matches one.
    /// </summary>
    public const string AcedTestOvertime = "AcedTestOvertime";
    public const string ActivityWithPlayer = "ActivityWithPlayer";
    public const string AfterSayingNoToFriends = "AfterSayingNoToFriends";
    public const string AlmostSuffocated = "AlmostSuffocated";
    public const string AwkwardGrandparents = "AwkwardGrandparents";
    public const string BackpackRuined = "BackpackRuined";
    /// <summary>
    /// The Hardened suffix gives a separate key for a stem: BackpackRuined, BooksRuined,
    /// LostFriends, PlayerRefusesParade and TeacherActuallyHelpedHim each have one, LostLiv appears
    /// only in suffixed forms, and IsHardened stands alone.
    /// </summary>
    public const string BackpackRuinedHardened = "BackpackRuinedHardened";
    /// <summary>
    /// The three BastardDay entries end in Lied, No and ToldTruth; there is no plain BastardDay
    /// key, so each must be named in full.
    /// </summary>
    public const string BastardDayLied = "BastardDayLied";
    public const string BastardDayNo = "BastardDayNo";
    public const string BastardDayToldTruth = "BastardDayToldTruth";
    public const string BeatenUp = "BeatenUp";
    /// <summary>
    /// BeenAbused has Last and Today variants that extend it, so prefix matching on BeenAbused
    /// catches all three.
    /// </summary>
    public const string BeenAbused = "BeenAbused";
    public const string BeenAbusedLast = "BeenAbusedLast";
    public const string BeenAbusedToday = "BeenAbusedToday";
    public const string BelievePlayerThatNothingBadWillHappen = "BelievePlayerThatNothingBadWillHappen";
    public const string Birthday = "Birthday";
    public const string BooksRuined = "BooksRuined";
    public const string BooksRuinedHardened = "BooksRuinedHardened";
    public const string BoringFood = "BoringFood";
    public const string BoughtFlag = "BoughtFlag";
    /// <summary>
    /// BowRuined is the base, with NotWarned and Warned as two separate variants rather than a flag
    /// on it.
    /// </summary>
    public const string BowRuined = "BowRuined";
    public const string BowRuinedNotWarned = "BowRuinedNotWarned";
    public const string BowRuinedWarned = "BowRuinedWarned";
    /// <summary>
    /// BPresentBall follows BowRuinedWarned because the order ignores case; an ordinal sort would
    /// put it before BackpackRuined.
    /// </summary>
    public const string BPresentBall = "BPresentBall";
    public const string Broken = "Broken";
    public const string BrokenPromise = "BrokenPromise";
    public const string BuildSnowman = "BuildSnowman";
    public const string Bullied = "Bullied";
    public const string CalledBastard = "CalledBastard";
    public const string CaughtStealing = "CaughtStealing";
    /// <summary>
    /// CaughtStealingImmediate is one of four Immediate variants, with KidsThreatenImmediate,
    /// PlayerRefusesParadeImmediate and TeacherWillLeaveImmediate, each next to its base key.
    /// </summary>
    public const string CaughtStealingImmediate = "CaughtStealingImmediate";
    /// <summary>
    /// PromiseActivityKeys has ChangeClothesRedPromise, which begins with the same text as this
    /// key.
    /// </summary>
    public const string ChangeClothes = "ChangeClothes";
    public const string ChangeHair = "ChangeHair";
    /// <summary>
    /// The Permanent mood grid covers chapters 1, 2, 4 and 6 only, with Angry, Anxious and Sad for
    /// each: twelve independent keys in all.
    /// </summary>
    public const string Chapter1PermanentAngry = "Chapter1PermanentAngry";
    public const string Chapter1PermanentAnxious = "Chapter1PermanentAnxious";
    public const string Chapter1PermanentSad = "Chapter1PermanentSad";
    public const string Chapter2PermanentAngry = "Chapter2PermanentAngry";
    public const string Chapter2PermanentAnxious = "Chapter2PermanentAnxious";
    public const string Chapter2PermanentSad = "Chapter2PermanentSad";
    public const string Chapter4PermanentAngry = "Chapter4PermanentAngry";
    public const string Chapter4PermanentAnxious = "Chapter4PermanentAnxious";
    public const string Chapter4PermanentSad = "Chapter4PermanentSad";
    public const string Chapter6PermanentAngry = "Chapter6PermanentAngry";
    public const string Chapter6PermanentAnxious = "Chapter6PermanentAnxious";
    public const string Chapter6PermanentSad = "Chapter6PermanentSad";
    /// <summary>
    /// ChristmasCheer, ChristmasHam, ChristmasPresentFox and ChristmasSoon share a prefix, but
    /// XmasPreparations and RuinedXmas use the other spelling, so a Christmas prefix test misses
    /// them.
    /// </summary>
    public const string ChristmasCheer = "ChristmasCheer";
    public const string ChristmasHam = "ChristmasHam";
    public const string ChristmasPresentFox = "ChristmasPresentFox";
    public const string ChristmasSoon = "ChristmasSoon";
    public const string ComfortedByPlayer = "ComfortedByPlayer";
    public const string ConfrontedWithAbuse = "ConfrontedWithAbuse";
    public const string CookFood = "CookFood";
    public const string CraftBuff = "CraftBuff";
    public const string CraftItems = "CraftItems";
    public const string CrisisHunger = "CrisisHunger";
    public const string DetentionAwkward = "DetentionAwkward";
    public const string DetentionScary = "DetentionScary";
    public const string DidNotHaveToGoToSchool = "DidNotHaveToGoToSchool";
    public const string DisappointedInSchool = "DisappointedInSchool";
    public const string DoHomework = "DoHomework";
    public const string Draw = "Draw";
    public const string DrawingAbuse = "DrawingAbuse";
    public const string EatBadFood = "EatBadFood";
    /// <summary>
    /// EatBadFoodRepeatedly extends EatBadFood, as OvertimeRepeatedly extends Overtime; each
    /// Repeatedly form is its own value.
    /// </summary>
    public const string EatBadFoodRepeatedly = "EatBadFoodRepeatedly";
    public const string EatFancyFood = "EatFancyFood";
    /// <summary>
    /// EatFancyFood and FancyFood both exist: FancyFood is a suffix of the former, not a prefix.
    /// </summary>
    public const string EatGoodFood = "EatGoodFood";
    public const string EmotionallyScarredPermanent = "EmotionallyScarredPermanent";
    /// <summary>
    /// EndAnxious, EndHate and EndSad form a three-key End set; Hate also exists as a plain key.
    /// </summary>
    public const string EndAnxious = "EndAnxious";
    public const string EndHate = "EndHate";
    public const string EndSad = "EndSad";
    public const string ExcitedAboutTrains = "ExcitedAboutTrains";
    public const string FancyFood = "FancyFood";
    public const string FearOfAbuser = "FearOfAbuser";
    /// <summary>
    /// Seven Feeling entries follow: Angry, Anxious, EvenLessHappy, Happy, LessHappy, Sad and
    /// Shameful; FeelingLessHappy and FeelingEvenLessHappy are separate strings and do not start
    /// with FeelingHappy.
    /// </summary>
    public const string FeelingAngry = "FeelingAngry";
    public const string FeelingAnxious = "FeelingAnxious";
    public const string FeelingEvenLessHappy = "FeelingEvenLessHappy";
    public const string FeelingHappy = "FeelingHappy";
    public const string FeelingLessHappy = "FeelingLessHappy";
    public const string FeelingSad = "FeelingSad";
    public const string FeelingShameful = "FeelingShameful";
    public const string FeelsLikeATroll = "FeelsLikeATroll";
    public const string FoundByPlayer = "FoundByPlayer";
    public const string GermanKid = "GermanKid";
    public const string GoFishing = "GoFishing";
    public const string GoodNatured = "GoodNatured";
    /// <summary>
    /// The lower-case h in Permanenthappy is part of the value, so a case-sensitive comparison must
    /// use it as written.
    /// </summary>
    public const string GotANewFriendPermanenthappy = "GotANewFriendPermanenthappy";
    public const string GotBackpack = "GotBackpack";
    public const string GotBackpackReaction = "GotBackpackReaction";
    public const string HappyAboutGrades = "HappyAboutGrades";
    /// <summary>
    /// HasFriends and HasNoFriends are two keys, not one key with a negation; NoMoreFriendsAgain
    /// and LostFriends are further separate keys.
    /// </summary>
    public const string HasFriends = "HasFriends";
    public const string HasNoFriends = "HasNoFriends";
    public const string HasPlayer = "HasPlayer";
    public const string HasToGoBack = "HasToGoBack";
    public const string Hate = "Hate";
    public const string HatedByGrandparents = "HatedByGrandparents";
    /// <summary>
    /// HideAndSeek has the same text as NavigationKeys.HideAndSeek, so a bare string does not
    /// reveal its class.
    /// </summary>
    public const string HideAndSeek = "HideAndSeek";
    public const string HopeFromLiv = "HopeFromLiv";
    public const string Hungry = "Hungry";
    public const string HurtByNewTeacher = "HurtByNewTeacher";
    public const string Insulted = "Insulted";
    public const string InsultedAddedBuff = "InsultedAddedBuff";
    public const string IsHardened = "IsHardened";
    public const string IsSick = "IsSick";
    public const string ItIsSnowing = "ItIsSnowing";
    public const string KidsNice = "KidsNice";
    public const string KidsThreaten = "KidsThreaten";
    public const string KidsThreatenImmediate = "KidsThreatenImmediate";
    public const string LearnsAboutGrandparents = "LearnsAboutGrandparents";
    public const string Leaving = "Leaving";
    public const string LetterToTeacherShamed = "LetterToTeacherShamed";
    public const string LivFriend = "LivFriend";
    public const string LostFriends = "LostFriends";
    public const string LostFriendsHardened = "LostFriendsHardened";
    /// <summary>
    /// LostLiv appears only with suffixes, FirstReaction, Hardened, HardenedRevealed and Open, so a
    /// prefix match on LostLivHardened also catches LostLivHardenedRevealed.
    /// </summary>
    public const string LostLivFirstReaction = "LostLivFirstReaction";
    public const string LostLivHardened = "LostLivHardened";
    public const string LostLivHardenedRevealed = "LostLivHardenedRevealed";
    public const string LostLivOpen = "LostLivOpen";
    public const string MadeGoToSchoolSick = "MadeGoToSchoolSick";
    public const string MissingLiv = "MissingLiv";
    public const string MotherDisappointment = "MotherDisappointment";
    public const string MotherRejection = "MotherRejection";
    public const string MustSayNoToFriends = "MustSayNoToFriends";
    public const string NervousAboutBullies = "NervousAboutBullies";
    public const string NiceTeacher = "NiceTeacher";
    public const string NiceWordsFromTeacher = "NiceWordsFromTeacher";
    public const string NoMoreFriendsAgain = "NoMoreFriendsAgain";
    public const string NoPoint = "NoPoint";
    /// <summary>
    /// NotToldAboutFather and its Early and Late variants mirror ToldAboutFather and its Early and
    /// Late forms further down; a StartsWith test on ToldAboutFather does not match the Not forms,
    /// while a Contains test matches all six.
    /// </summary>
    public const string NotToldAboutFather = "NotToldAboutFather";
    public const string NotToldAboutFatherEarly = "NotToldAboutFatherEarly";
    public const string NotToldAboutFatherLate = "NotToldAboutFatherLate";
    public const string Ostracized = "Ostracized";
    public const string OutedByTeacher = "OutedByTeacher";
    /// <summary>
    /// Overtime shares its text with MailNotificationKeys.Overtime; OvertimeRepeatedly and the
    /// numbered WorkedOvertime1 to WorkedOvertime3 are separate keys.
    /// </summary>
    public const string Overtime = "Overtime";
    public const string OvertimeRepeatedly = "OvertimeRepeatedly";
    public const string ParadeDay = "ParadeDay";
    public const string ParadeSoon = "ParadeSoon";
    public const string PickFood = "PickFood";
    public const string PlayerComfort = "PlayerComfort";
    public const string PlayerDidNotProtect = "PlayerDidNotProtect";
    public const string PlayerDidNotWarn = "PlayerDidNotWarn";
    public const string PlayerForgive = "PlayerForgive";
    public const string PlayerLiedAboutNothingBadHappening = "PlayerLiedAboutNothingBadHappening";
    /// <summary>
    /// PlayerRefusesParade has Hardened, Immediate and Long variants, making four keys that all
    /// start with the base text.
    /// </summary>
    public const string PlayerRefusesParade = "PlayerRefusesParade";
    public const string PlayerRefusesParadeHardened = "PlayerRefusesParadeHardened";
    public const string PlayerRefusesParadeImmediate = "PlayerRefusesParadeImmediate";
    public const string PlayerRefusesParadeLong = "PlayerRefusesParadeLong";
    public const string PlayerTalkOfHope = "PlayerTalkOfHope";
    /// <summary>
    /// PlayerTalkOfNoHopePermanent pairs with PlayerTalkOfHope, but their text diverges after
    /// PlayerTalkOf, so neither is a prefix of the other.
    /// </summary>
    public const string PlayerTalkOfNoHopePermanent = "PlayerTalkOfNoHopePermanent";
    public const string PlayerTrust = "PlayerTrust";
    public const string PlayWithBall = "PlayWithBall";
    public const string PlayWithBoat = "PlayWithBoat";
    public const string Polite = "Polite";
    public const string PromisedToTakeCare = "PromisedToTakeCare";
    public const string ReadStory = "ReadStory";
    public const string ReceivePresent = "ReceivePresent";
    public const string RefusedToSeeKing = "RefusedToSeeKing";
    public const string RuinedXmas = "RuinedXmas";
    public const string Run = "Run";
    public const string SadBuff = "SadBuff";
    public const string ScaredOfSchool = "ScaredOfSchool";
    public const string ScaredOfTeacherPunishment = "ScaredOfTeacherPunishment";
    public const string SchoolItemFixed = "SchoolItemFixed";
    public const string SeingKing = "SeingKing";
    public const string ShakePiggybank = "ShakePiggybank";
    public const string ShamedTeacherFeelAlone = "ShamedTeacherFeelAlone";
    public const string SmarterThanBullies = "SmarterThanBullies";
    public const string SnowBaskedBetter = "SnowBaskedBetter";
    public const string SnowBaskedRough = "SnowBaskedRough";
    public const string SpendingTimeWithPlayer = "SpendingTimeWithPlayer";
    public const string SpringTime = "SpringTime";
    /// <summary>
    /// StartOfChapter keys run 1 to 6 without gaps, unlike the Permanent mood grid, and the digit
    /// is part of each string.
    /// </summary>
    public const string StartOfChapter1 = "StartOfChapter1";
    public const string StartOfChapter2 = "StartOfChapter2";
    public const string StartOfChapter3 = "StartOfChapter3";
    public const string StartOfChapter4 = "StartOfChapter4";
    public const string StartOfChapter5 = "StartOfChapter5";
    public const string StartOfChapter6 = "StartOfChapter6";
    public const string Starving = "Starving";
    public const string StealingMoney = "StealingMoney";
    public const string StillHurtByNewTeacher = "StillHurtByNewTeacher";
    public const string TeacherActingStrange = "TeacherActingStrange";
    public const string TeacherActuallyHelpedHim = "TeacherActuallyHelpedHim";
    public const string TeacherActuallyHelpedHimHardened = "TeacherActuallyHelpedHimHardened";
    public const string TeacherIsSoNice = "TeacherIsSoNice";
    public const string TeacherMightLeave = "TeacherMightLeave";
    public const string TeacherPromisesParade = "TeacherPromisesParade";
    public const string TeacherWillLeave = "TeacherWillLeave";
    public const string TeacherWillLeaveImmediate = "TeacherWillLeaveImmediate";
    /// <summary>
    /// TeacherWillLeave has Immediate and Long variants like PlayerRefusesParade, while
    /// TeacherMightLeave stands apart from that set.
    /// </summary>
    public const string TeacherWillLeaveLong = "TeacherWillLeaveLong";
    public const string Teased = "Teased";
    public const string TellAboutFamily = "TellAboutFamily";
    public const string TiedUpInTree = "TiedUpInTree";
    public const string TiredAndSad = "TiredAndSad";
    public const string TiredOfFeelingScared = "TiredOfFeelingScared";
    public const string ToldAboutFather = "ToldAboutFather";
    public const string ToldAboutFatherEarly = "ToldAboutFatherEarly";
    public const string ToldAboutFatherLate = "ToldAboutFatherLate";
    public const string ToldAboutNazi = "ToldAboutNazi";
    public const string Tormented = "Tormented";
    public const string TraumaticEvent = "TraumaticEvent";
    /// <summary>
    /// Unspeakable has Day2 and Day3 forms but no Day1, and its base text also appears in
    /// PageRuleKeys.
    /// </summary>
    public const string Unspeakable = "Unspeakable";
    public const string UnspeakableDay2 = "UnspeakableDay2";
    public const string UnspeakableDay3 = "UnspeakableDay3";
    public const string UrineScene = "UrineScene";
    public const string WarnedAboutGerman = "WarnedAboutGerman";
    public const string WarnedAboutSchool = "WarnedAboutSchool";
    public const string WetClothes = "WetClothes";
    /// <summary>
    /// WorkedOvertime1 to WorkedOvertime3 end in a digit with no separator, unlike the _1 style
    /// suffixes in GameStatKeys.
    /// </summary>
    public const string WorkedOvertime1 = "WorkedOvertime1";
    public const string WorkedOvertime2 = "WorkedOvertime2";
    public const string WorkedOvertime3 = "WorkedOvertime3";
    public const string WorriedAboutGrandparents = "WorriedAboutGrandparents";
    public const string WorriedAboutNewTeacher = "WorriedAboutNewTeacher";
    public const string WorriedAboutPlayer = "WorriedAboutPlayer";
    public const string XmasPreparations = "XmasPreparations";
    public const string YelledAt = "YelledAt";

}
