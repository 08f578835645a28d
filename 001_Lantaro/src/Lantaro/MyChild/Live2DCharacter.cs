/*
 * Holds a character's configuration as JSON-loaded collections keyed by enum values or names:
 * poses, default animations, clothing textures, hairstyle and outfit settings, and primary
 * textures. OnPreProcess replaces missing or empty collections with new ones. OnProcess then logs
 * an error for each mandatory entry that is absent: the default pose, the standard clothing and
 * the standard hairstyle.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    [DataModel]
    public class Live2DCharacter : AbstractRule
    {
        [JsonProperty] public Dictionary<CharacterPose, string> Poses { get; private set; }
        [JsonProperty] public Dictionary<CharacterPose, string> PosesDefaultAnimation { get; private set; }
        [JsonProperty] public Dictionary<CharacterClothing, string[]> ClothingTextures { get; private set; }
        [JsonProperty] public Dictionary<CharacterHairstyle, HairstyleSettings> HairstyleSettings { get; private set; }
        [JsonProperty] public Dictionary<string, OutfitSettings> OutfitSettings { get; private set; }
        [JsonProperty] public string[] PrimaryTextures { get; private set; }


        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            // An empty Poses dictionary is swapped for another empty one, which still lacks
            // CharacterPose.Default, so OnProcess logs the missing default pose. The same holds
            // for ClothingTextures and the standard clothing.
            if (Poses.IsNullOrEmpty())
            {
                Poses = new Dictionary<CharacterPose, string>();
            }

            if (ClothingTextures.IsNullOrEmpty())
            {
                ClothingTextures = new Dictionary<CharacterClothing, string[]>();
            }

            // PrimaryTextures only needs to be non-null, so an existing empty array is left as it
            // is.
            if (PrimaryTextures == null)
            {
                PrimaryTextures = new string[0];
            }

            if (OutfitSettings.IsNullOrEmpty())
            {
                OutfitSettings = new Dictionary<string, OutfitSettings>();
                var outfitSetting1 = new OutfitSettings()
                {
                    Conditions = new List<string>{ "FirstCondition", "SecondCondition" },
                    SeasonalClothing = new Dictionary<Season, List<string>>()
                };
                var clothing = new List<string>
                {
                    "Scarf",
                    "Jacket"
                };
                outfitSetting1.SeasonalClothing.Add(Season.Autumn,clothing );
                outfitSetting1.SeasonalClothing.Add(Season.Summer,clothing );
                OutfitSettings.Add("Test",outfitSetting1 );
            }

            if (HairstyleSettings.IsNullOrEmpty())
            {
                HairstyleSettings = new Dictionary<CharacterHairstyle, HairstyleSettings>();
                // Seeding Standard with a default settings value means a character with no
                // hairstyle data still passes the standard-hairstyle check in OnProcess.
                HairstyleSettings.Add(CharacterHairstyle.Standard, default);
            }
        }

        protected override void OnProcess()
        {
            // Each check only logs. Processing continues and the rule is not removed.
            if (!Poses.ContainsKey(CharacterPose.Default))
            {
                Log.Error("Live2DCharacter " + Name + " is missing default character pose. This is mandatory");
            }

            if (!ClothingTextures.ContainsKey(CharacterClothing.Standard))
            {
                Log.Error("Live2DCharacter " + Name + " is missing standard character clothing. This is mandatory");
            }

            if (!HairstyleSettings.ContainsKey(CharacterHairstyle.Standard))
            {
                Log.Error("Live2DCharacter " + Name + " is missing standard character hairstyle. This is mandatory");
            }
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
        }
    }
}
