/*
 * A stat rule with a JSON-stored percentage that only this class can set, plus a helper that
 * derives the rule name of the stat tied to one positive user choice of a chapter.
 */
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    [DataModel]
    public class GameStat : AbstractRule
    {
        [JsonProperty]
        public float Percentage { get; private set; }
        public float RemotePercentage { get; set; }

        /// <summary>
        /// Checks that the chapter rule exists and has a positive choice at the zero-based index,
        /// and otherwise logs and returns an empty string. The name uses index plus one, so chapter
        /// C with index 0 gives "C_1_GameStat".
        /// </summary>
        public static string GetRuleName(string chapterRuleName, int chapterUserChoiceIndex)
        {
            if ( !GameRules<MyChildRules>.Contains<Chapter>( chapterRuleName ) )
            {
                Log.Error( "gamestat", "No such chapter: "+chapterRuleName );
                return string.Empty;
            }
            if (!GameRules<MyChildRules>.Get<Chapter>(chapterRuleName).PositiveUserChoices.ExistsAt(chapterUserChoiceIndex))
            {
                Log.Error("gamestat", "No such PositiveUserChoice exists in chapter: " + chapterRuleName + " at index: " + chapterUserChoiceIndex);
                return string.Empty;
            }
            return string.Format("{0}_{1}_GameStat", chapterRuleName, chapterUserChoiceIndex+1 );
        }
    }
}
