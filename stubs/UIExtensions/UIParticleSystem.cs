// Stand-in for UnityEngine.UI.Extensions.UIParticleSystem (Unity UI Extensions, with the game's added colour override): draws a particle system in the UI; nothing is drawn here.
namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : MonoBehaviour
    {
        /// <summary>
        /// Field the game added: colours the particles over their life (the game's
        /// AbstractParticleColors, a ScriptableObject).
        /// </summary>
        public ScriptableObject overrideColors;
    }
}
