/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace Lantaro.MyChild.Model{
 public class Test : MonoBehaviour{
 }
}
