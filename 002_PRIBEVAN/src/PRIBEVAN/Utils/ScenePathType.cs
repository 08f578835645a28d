/*
 * How much of a scene path to use, from the full path down to the name only.
 */
namespace PRIBEVAN.Utils
{
    public enum ScenePathType
    {
        Full,
        AssetPath,
        BeneathScenePath,
        NameOnly
    }
}
