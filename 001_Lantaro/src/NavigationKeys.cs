/// <summary>
/// Lists thirty navigation keys for places and bars, each value equal to its identifier, sorted
/// alphabetically.
/// </summary>
public static class NavigationKeys
{
    /// <summary>
    /// All and OutsideAll are group-style names alongside single places; this class only defines
    /// the strings, so what each covers is decided by the code that reads it.
    /// </summary>
    public const string All = "All";
    public const string Bathroom = "Bathroom";
    public const string Bed = "Bed";
    public const string Bedroom = "Bedroom";
    public const string Closet = "Closet";
    public const string Counter = "Counter";
    public const string FindDrawing = "FindDrawing";
    public const string Forest = "Forest";
    public const string GrandparentsInside = "GrandparentsInside";
    public const string GrandparentsOutside = "GrandparentsOutside";
    /// <summary>
    /// HideAndSeek and FindDrawing match the final segments of Activity paths in
    /// GlobalEventMacroKeys, and HideAndSeek also equals TraitKeys.HideAndSeek.
    /// </summary>
    public const string HideAndSeek = "HideAndSeek";
    public const string Inside = "Inside";
    public const string InsideBuilding = "InsideBuilding";
    public const string Kitchen = "Kitchen";
    public const string Lake = "Lake";
    public const string Livingroom = "Livingroom";
    public const string NavBar = "NavBar";
    public const string Outside = "Outside";
    /// <summary>
    /// Outside2 is a distinct string from Outside; an exact match on Outside does not include it.
    /// </summary>
    public const string Outside2 = "Outside2";
    public const string OutsideAll = "OutsideAll";
    public const string School = "School";
    public const string SchoolRoad = "SchoolRoad";
    public const string SchoolYard = "SchoolYard";
    public const string Shop = "Shop";
    public const string Sink = "Sink";
    public const string Table = "Table";
    public const string Train = "Train";
    public const string Tub = "Tub";
    public const string Work = "Work";
    public const string Workroom = "Workroom";

}
