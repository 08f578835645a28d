/// <summary>
/// Values 1, 2 and 3 combine as bits, with 3 = 1 | 2; no member equals zero.
/// </summary>
internal enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3
}
