// Stand-in for GConsoleSimpleToggle (GConsole asset): the component that opens the console window.
using UnityEngine;

public class GConsoleSimpleToggle : MonoBehaviour
{
    /// <summary>There is no console window here: typed lines reach GConsole.Eval from the host.</summary>
    public void ActivateGConsole()
    {
        Debug.Log("GConsole: console opened");
    }
}
