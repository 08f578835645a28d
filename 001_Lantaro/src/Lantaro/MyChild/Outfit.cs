/*
 * Pairs four outfit colors with settings holding condition names and per-season clothing name
 * lists.
 */
using System.Collections.Generic;

namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum CharacterClothing
    {
        Standard,
        Red,
        Blue,
        Green
    }

    public struct OutfitSettings
    {
        public List<string> Conditions;
        public Dictionary<Season, List<string>> SeasonalClothing;
    }
}
