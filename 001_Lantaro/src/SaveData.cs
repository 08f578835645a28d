/*
 * Calls DataSave_GARLEDEX.InitData in Awake, which runs before the Start of objects loaded with
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveData : MonoBehaviour
{

    void Awake()
    {
        DataSave_GARLEDEX.InitData();
    }
}
