// Stand-in for LAppDefine (Live2D Cubism 2 sample framework): the sample's constants the game reads.
public static class LAppDefine
{
    /// <summary>Motion priority that interrupts whatever motion is queued.</summary>
    public const int PRIORITY_FORCE = 3;

    /// <summary>Draw the models' hit areas (debug); off.</summary>
    public static bool DEBUG_DRAW_HIT_AREA = false;
}
