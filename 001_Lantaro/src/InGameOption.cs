/*
 * Forwards each Escape press to ButtonClick on the NoteIconButton attached to the same GameObject.
 * Init runs from Awake and also caches QuitPanel_2's CanvasGroup and the active scene name.
 */
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameOption : MonoBehaviour
{
    public GameObject quitPanel_2;

    private CanvasGroup quitPanel_2CanvasGroup;
    private string currentSceneName;
    private NoteIconButton noteIconButton;

    private GameObject livingroom;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        quitPanel_2CanvasGroup = quitPanel_2.GetComponent<CanvasGroup>();
        Scene scene = SceneManager.GetActiveScene();
        currentSceneName = scene.name;
        noteIconButton = GetComponent<NoteIconButton>();
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            noteIconButton.ButtonClick();
        }
     
    }
}
