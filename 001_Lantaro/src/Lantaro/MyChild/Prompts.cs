/*
 * Compile-time names for prompt keys. The loader base separately reads the text asset named
 * Prompts into a string list, available through Prompts.Values. Nothing here checks that each
 * constant appears in that list.
 */
using PRIBEVAN = Partner;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Loads Prompts.json from Resources folder
    /// </summary>
    public class Prompts : Partner.ConstantsLoader<Prompts>
    {
        /// <summary>
        /// Each value equals its field name, so Prompts.Tickled yields "Tickled".
        /// </summary>
        public const string AngryTickled = "AngryTickled";
        public const string AteFood = "AteFood";
        public const string BoughtBackpack = "BoughtBackpack";
        public const string BoughtFlag = "BoughtFlag";
        public const string DrawingInBedroom = "DrawingInBedroom";
        public const string DueDocuments = "DueDocuments";
        public const string FishingAtLake = "FishingAtLake";
        public const string FixedClothingItem = "FixedClothingItem";
        public const string FixedSchoolItem = "FixedSchoolItem";
        public const string LyingInBed = "LyingInBed";
        public const string MadeBoat = "MadeBoat";
        public const string MadeFishingRod = "MadeFishingRod";
        public const string MadeFox = "MadeFox";
        public const string MadeScarf = "MadeScarf";
        public const string MadeSnowman = "MadeSnowman";
        public const string PickFood = "PickFood";
        public const string PlayedWithBoat = "PlayedWithBoat";
        public const string SickInBed = "SickInBed";
        public const string SickInBedroom = "SickInBedroom";
        public const string StudyingInBedroom = "StudyingInBedroom";
        public const string Tickled = "Tickled";
        public const string TiedToTree = "TiedToTree";
        public const string WhenNoEat = "WhenNoEat";
        public const string WhenNoPlayBall = "WhenNoPlayBall";
        public const string WhenNotWantToBathe = "WhenNotWantToBathe";
        public const string WhenTickleNo = "WhenTickleNo";
    }
}
