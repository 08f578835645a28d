/*
 * Runs in edit mode and, in Awake, sets either a game object's active state or a behaviour's
 * enabled flag according to whether the application is playing. The target is turned off while
 * editing and on in play. Each target falls back to this object or this component when left null.
 */
using UnityEngine;

namespace PRIBEVAN.Utils {
    [ExecuteInEditMode]
    public class DisableInEditor : MonoBehaviour {
        [SerializeField] Disable _mode;

        [Tooltip("Optional disable another gameObjecct")]
        [UnityEngine.Serialization.FormerlySerializedAs("_gameObject")]
        [SerializeField] GameObject _otherGameObject;

        [Tooltip("Optional disable another behaviour")]
        [UnityEngine.Serialization.FormerlySerializedAs("_behaviour")]
        [SerializeField] Behaviour _otherBehaviour;

        void Awake() {
            // A mode other than GameObject or Behaviour changes nothing.
            switch (_mode) {
                case Disable.GameObject:
                    DisableGameObject();
                    break;

                case Disable.Behaviour:
                    DisableBehaviour();
                    break;
            }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the inspector, and this points
        /// both targets at itself.
        /// </summary>
        void Reset() {
            _otherBehaviour = this;
            _otherGameObject = gameObject;
        }

        void DisableGameObject() {
            if (_otherGameObject == null) {
                _otherGameObject = gameObject;
            }

            if (Application.isPlaying) {
                _otherGameObject.SetActive(true);
            }
            else {
                _otherGameObject.SetActive(false);
            }
        }

        void DisableBehaviour() {
            if (_otherBehaviour == null) {
                _otherBehaviour = this;
            }

            if (Application.isPlaying) {
                _otherBehaviour.enabled = true;
            }
            else {
                _otherBehaviour.enabled = false;
            }
        }
    }
}
