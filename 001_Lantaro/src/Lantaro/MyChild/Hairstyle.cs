/*
 * Pairs three hairstyle choices with a struct holding parameter names and a physics switch.
 */
namespace Lantaro.MyChild
{
    public enum CharacterHairstyle
    {
        Standard,
        Variety1,
        Variety2
    }

    public struct HairstyleSettings
    {
        public string[] Live2DParameters;
        public bool PhysicsEnabled;
    }
}
