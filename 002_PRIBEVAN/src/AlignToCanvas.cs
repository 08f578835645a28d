using UnityEngine;

/// <summary>
/// Align dialog option according to screen size
/// </summary>
public class AlignToCanvas : MonoBehaviour
{
    [SerializeField]
    Transform _canvas;

    [SerializeField]
    int _width;
    [SerializeField]
    int _height;
    [SerializeField]
    float _depth;

    /// <summary>
    /// Copies the canvas scale and records the screen size it was taken at.
    /// </summary>
    void UpdateScaleFromCanvas()
    {
        _width = Screen.width;
        _height = Screen.height;

        gameObject.transform.localScale = _canvas.localScale;
    }
    // Start is called before the first frame update
    void Start()
    {
        UpdateScaleFromCanvas();
    }

    // Update is called once per frame
    void Update()
    {
        // Rescales only when the screen size changes, not every frame.
        if (Screen.width != _width || Screen.height != _height)
        {
            UpdateScaleFromCanvas();
        }
    }
}
