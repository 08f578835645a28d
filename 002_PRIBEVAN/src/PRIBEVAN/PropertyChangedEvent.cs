/*
 * Declares a UnityEvent type whose listeners receive a GameProperty.
 */
using UnityEngine.Events;

namespace PRIBEVAN {

    public class PropertyChangedEvent : UnityEvent<GameProperty> { }

}
