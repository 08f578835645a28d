/*
 * Hidden on Awake; when run, it sets the loader's build start value and starts loading.
 */
using UnityEngine;
using Lantaro.MyChild;
using PRIBEVAN.Commands;

public class StartTestCase : MonoBehaviour, IRun
{
    [SerializeField]
    private SceneLoader _loader;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Run()
    {
        _loader.SetBuildStartDate(343);
        _loader.StartLoad(false);
    }
}
