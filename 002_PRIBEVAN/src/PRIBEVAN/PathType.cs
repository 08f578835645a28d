/*
 * Kinds of path a value can hold, from file and asset paths to scene names.
 */
namespace PRIBEVAN
{
    public enum PathType
    {
        File,
        Asset,
        Resource,
        ProjectPath,
        Relative,
        Name,
        SceneName,
        Scenes
    }
}
