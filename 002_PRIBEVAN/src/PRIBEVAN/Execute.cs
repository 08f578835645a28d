/*
 * Runs items one after another (0) or all together (1).
 */
namespace PRIBEVAN
{
    public enum Execute
    {
        InSequence = 0,
        InParallel = 1
    }
}
