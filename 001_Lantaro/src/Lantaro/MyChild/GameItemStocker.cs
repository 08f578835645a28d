/*
 * A rule that Json.NET serialises through its JsonProperty attributes: an inventory name, a list
 * of item names and two dictionaries keyed and valued by int. Create fills all of these from
 * arguments in one step. OnInitialise then replaces each property that is still null with an empty
 * string, list or dictionary, so code that reads them after initialisation gets empty values
 * rather than null.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    /// <summary>
    /// This rule holds which items are added to an inventory, with their start and end dates and quantities.
    /// </summary>
    [global::Model.DataModel(0, global::Model.DataModelMode.Default, "",
        new[]
        {
            typeof(Lantaro.MyChild.Model.GameInventory),
            typeof(Lantaro.MyChild.Model.GameItem)
        }
        )]
    public class GameItemStocker : AbstractRule
    {
        [JsonProperty]
        public string InventoryName { get; set; }

        [JsonProperty]
        public List<string> ItemNames { get; set; }

        [JsonProperty]
        public Dictionary<int, int> StartAndEndDates { get; set; }

        [JsonProperty]
        public Dictionary<int, int> StartAndQuantity { get; set; }

        public static GameItemStocker Create(string name, string inventoryName, List<string> itemNames, Dictionary<int, int> startAndEndDates, Dictionary<int, int> startAndQuantity)
        {
            // The arguments are assigned as given, so a null argument stays null until
            // OnInitialise runs, and a caller that keeps a reference to a passed list or
            // dictionary sees later changes to it.
            return new GameItemStocker { Name = name, InventoryName = inventoryName, ItemNames = itemNames, StartAndEndDates = startAndEndDates, StartAndQuantity = startAndQuantity};
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            // A property missing from deserialised JSON stays null, so each one gets an empty
            // default here; a value that is already set is kept even if it is empty.
            if (InventoryName == null)
                InventoryName = string.Empty;
            if (ItemNames == null)
                ItemNames = new List<string>();
            if (StartAndEndDates == null)
                StartAndEndDates = new Dictionary<int, int>();
            if (StartAndQuantity == null)
                StartAndQuantity = new Dictionary<int, int>();
        }
    }
}
