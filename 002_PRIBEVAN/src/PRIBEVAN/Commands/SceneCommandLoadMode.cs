/*
 * How a scene command changes the loaded scenes: add, replace or subtract.
 */
namespace PRIBEVAN.Commands
{
    public enum SceneCommandLoadMode
    {
        Additive,
        Replace,
        Subtract
    }
}
