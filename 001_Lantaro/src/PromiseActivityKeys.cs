/// <summary>
/// Three keys ending in Promise, each value identical to its identifier.
/// </summary>
public static class PromiseActivityKeys
{
    public const string ChangeClothesRedPromise = "ChangeClothesRedPromise";
    public const string PlayWithBallPromise = "PlayWithBallPromise";
    public const string ReadStoryPromise = "ReadStoryPromise";
}
