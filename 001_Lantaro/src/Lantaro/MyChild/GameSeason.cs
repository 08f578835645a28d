/*
 * Holds a season rule with a start day, an end day and a list of macro names, whose attributed
 * properties are stored as JSON. Create builds one in code. After the base initialisation,
 * OnInitialise replaces a null macro list with an empty one, so readers can iterate Macros without
 * a null check.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild
{
    [DataModel]
    public class GameSeason : AbstractRule
    {
        [JsonProperty]
        public int StartDay { get; set; }
        [JsonProperty]
        public int EndDay { get; set; }
        [JsonProperty]
        public List<string> Macros { get; set; }

        public static GameSeason Create(string name, int startDay, int endDay, List<string> macros)
        {
            return new GameSeason( )
            {
                Name = name,
                StartDay = startDay,
                EndDay = endDay,
                Macros = macros
            };
        }

        protected override void OnInitialise()
        {
            base.OnInitialise( );
            if (string.IsNullOrEmpty(StartDay.ToString()))
            {
                StartDay = 0;
            }
            if (string.IsNullOrEmpty(EndDay.ToString()))
            {
                EndDay = 0;
            }
            if (Macros == null)
            {
                Macros = new List<string>( );
            }
        }
    }
}
