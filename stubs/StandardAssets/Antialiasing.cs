// Stand-in for UnityStandardAssets.ImageEffects.Antialiasing (Unity Standard Assets image effect): switched on and off by the game; nothing is rendered here.
namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : UnityEngine.MonoBehaviour
    {
    }
}
