/*
 * Compile-time names for label strings, tied to the loader base that reads the Resources text
 * asset named Labels into a runtime list. The const fields are compiled into callers and are never
 * compared with that list. Labels.Values returns the loaded entries, and Labels.ResourcePath
 * returns the path that was used.
 */
using PRIBEVAN = Partner;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Labels.json from Resources folder
    /// </summary>
    public class Labels : Partner.ConstantsLoader<Labels>
    {
        /// <summary>
        /// Each value matches its field name, so Labels.Bake gives the string "Bake".
        /// </summary>
        public const string AnyActivity = "AnyActivity";
        public const string AnyWorkroom = "AnyWorkroom";
        public const string Bad = "Bad";
        public const string Bake = "Bake";
        public const string BerriesCakeIngredient = "BerriesCakeIngredient";
        public const string BullyBuff = "BullyBuff";
        public const string Cleaning = "Cleaning";
        public const string Collected = "Collected";
        public const string Crafted = "Crafted";
        public const string Daily = "Daily";
        public const string Fancy = "Fancy";
        public const string Fish = "Fish";
        public const string FoodBuff = "FoodBuff";
        public const string FunBuff = "FunBuff";
        public const string Good = "Good";
        public const string HubRoom = "HubRoom";
        public const string Ingredient = "Ingredient";
        public const string InsideRoom = "InsideRoom";
        public const string LeaveRoom = "LeaveRoom";
        public const string MakeChildHappy = "MakeChildHappy";
        public const string MushroomSoupIngredient = "MushroomSoupIngredient";
        public const string Neutral = "Neutral";
        public const string Normal = "Normal";
        public const string Play = "Play";
        public const string PlayerBuff = "PlayerBuff";
        public const string PutOnBandage = "PutOnBandage";
        public const string Read = "Read";
        public const string Sink = "Sink";
        public const string StateBuff = "StateBuff";
        public const string SubKitchen = "SubKitchen";
        public const string Support = "Support";
        public const string Sweet = "Sweet";
        public const string Workroom = "Workroom";
        public const string Xmas = "Xmas";
    }
}
