using PRIBEVAN.Territory;
using UnityEngine;
using PRIBEVAN.GemGear;
using UnityEngine.UI;

public class InGameUIManager : MonoBehaviour
{
    /// <summary>
    /// Shown or hidden together with the workroom buttons by WorkroomButtonManager.
    /// </summary>
    public GameObject OptionButton;
}
