/*
 * Collider shapes used by ITrigger.ColliderType: box or sphere.
 */
namespace PRIBEVAN
{
    public enum TriggerColliderType
    {
        Box, Sphere
    }
}
