using PRIBEVAN;
using TMPro;
using UnityEngine;

public class LoadingPercentage : MonoBehaviour
{
    private TextMeshProUGUI _textMesh;
    
    // Use this for initialization
    private void Start()
    {
        _textMesh = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Capped at 97% so the display never shows complete before loading really ends.
        _textMesh.text = (int) Mathf.Clamp(SceneService.CurrentPercentage, 0, 97) + "%";
    }
}
