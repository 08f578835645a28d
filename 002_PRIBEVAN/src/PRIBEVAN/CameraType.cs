/*
 * Kinds of camera, one for each rendering role such as world, UI or dialogue.
 */
namespace PRIBEVAN
{
    public enum CameraType
    {
        World,
        UI,
        Dialogue,
        Particles,
        ImageEffects
    }
}
