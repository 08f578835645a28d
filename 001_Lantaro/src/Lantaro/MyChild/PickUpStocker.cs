/*
 * Rule record, tagged with a GameItem data model, that groups item names under a season together
 * with two integer settings. Create builds one in a single call, and OnInitialise replaces a null
 * Season or ItemNames with an empty value.
 */
using System.Collections.Generic;
using PRIBEVAN.Localisation;
using Newtonsoft.Json;
using UnityEngine;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    [DataModel(typeof(GameItem))]
    public class PickUpStocker : AbstractRule
    {
        public PickUpStocker()
        {
        }

        #region Create and Fill
        [JsonProperty]
        public string Season { get; set; }
        [JsonProperty]
        public int StockRefresh { get; set; }
        [JsonProperty]
        public int InitialStockCount { get; set; }
        [JsonProperty]
        public List<string> ItemNames { get; set; }

        /// <summary>
        /// Builds the rule through an object initialiser; itemNames is stored as given, so the rule
        /// shares the caller's list.
        /// </summary>
        public static PickUpStocker Create(string name, string season, int stockRefresh, int initialStockCount, List<string> itemNames)
        {
            return new PickUpStocker
            {
                Name = name,
                Season = season,
                StockRefresh = stockRefresh,
                InitialStockCount = initialStockCount,
                ItemNames = itemNames,
            };
        }
        #endregion
        /// <summary>
        /// Only Season and ItemNames are normalised here; StockRefresh and InitialStockCount are
        /// left as loaded.
        /// </summary>
        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (Season == null)
            {
                Season = string.Empty;
            }
            if (ItemNames == null)
            {
                ItemNames = new List<string>();
            }
        }
    }
}
