/*
 * Scope of a unique name: within a scene, or global.
 */
namespace PRIBEVAN
{
    public enum UniquelyNamedType
    {
        Scene,
        Global
    }
}
