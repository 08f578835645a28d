/*
 * Tells an animation event raised on start from one raised on completion.
 */
namespace PRIBEVAN.Anims
{
    public enum AnimEventType
    {
        Completed,
        Started,
    }
}
