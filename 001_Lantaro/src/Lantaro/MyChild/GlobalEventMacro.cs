using System.Collections.Generic;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    /// <summary>
    /// The macros to run whenever the game event of the rule's name fires (see
    /// GlobalEventsService and GlobalEventMacroKeys).
    /// </summary>
    [DataModel]
    public class GlobalEventMacro : AbstractRule
    {
        [JsonProperty]
        public List<string> Macros { get; set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (Macros == null)
            {
                Macros = new List<string>();
            }
        }
    }
}
