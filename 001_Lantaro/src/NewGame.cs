/*
 * Starts loading the scene through the assigned SceneLoader when run, passing false.
 */
using UnityEngine;
using PRIBEVAN.Commands;

public class NewGame : MonoBehaviour, IRun
{
    [SerializeField]
    Lantaro.MyChild.SceneLoader _loader;

    public void Run()
    {
        _loader.StartLoad(false);
    }
}
