/*
 * Opens the serialized _urlToOpen through Application.OpenURL when OpenTheURL is called.
 */
using PRIBEVAN;
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    [SerializeField]
    private string _urlToOpen = string.Empty;

    public void OpenTheURL()
    {
        Application.OpenURL(_urlToOpen);
    }
}
