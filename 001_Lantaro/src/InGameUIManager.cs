/*
 * Holds the options button that WorkroomButtonManager shows or hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUIManager : MonoBehaviour
{
    public GameObject OptionButton;
}
