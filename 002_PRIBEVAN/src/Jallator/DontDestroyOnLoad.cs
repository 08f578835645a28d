/*
 * Keeps its GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;


namespace Jallator
{
	public class DontDestroyOnLoad : MonoBehaviour
	{
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
	}

}
