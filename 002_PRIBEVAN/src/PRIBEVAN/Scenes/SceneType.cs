/*
 * Kinds of scene: geographic, geographic component, or empty.
 */
namespace PRIBEVAN.Scenes
{
    public enum SceneType
    {
        Geographic,
        GeographicComponent,
        Empty
    }
}
