/*
 * Quits the application through Application.Quit when Run is invoked via IRun.
 */
using PRIBEVAN.Commands;
using UnityEngine;

public class ExitGame : MonoBehaviour, IRun
{
    public void Run()
    {
        Application.Quit();
    }
}
