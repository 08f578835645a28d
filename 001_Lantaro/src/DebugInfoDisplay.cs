/*
 * Base class for on-screen debug readouts. A subclass supplies Sample, Value and Color. A
 * coroutine calls Sample every _frequency seconds, and OnGUI draws Value in a draggable IMGUI
 * window when DisplayOnGUI is set. Each instance takes its window id from a static counter in
 * Start.
 */
using System.Collections;
using UnityEngine;

public abstract class DebugInfoDisplay : MonoBehaviour
{
    [SerializeField]
    private bool _displayOnGUI;
    [SerializeField]
    private Rect _startRect = new Rect(10f, 10f, 75f, 50f);
    [SerializeField]
    private bool _updateColor = true;
    [SerializeField]
    private bool _allowDrag = true;
    [SerializeField]
    private float _frequency = 1f;

    private GUIStyle _style;
    private int _windowId;
    /// <summary>
    /// This counter is shared by every subclass. The first instance to start gets window id 0 and
    /// the next gets 1, keeping the GUI.Window ids distinct.
    /// </summary>
    private static int _count;
    private Color _color = Color.white;

    protected abstract string Value { get; }

    protected abstract void Sample();

    public bool DisplayOnGUI
    {
        get { return _displayOnGUI; }
        set { _displayOnGUI = value; }
    }

    protected virtual Color Color
    {
        get { return Color.blue; }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    protected void Start()
    {
        _windowId = _count++;
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        while (true)
        {
            Sample();
            // Color is read after Sample so that a subclass can base it on the values just
            // sampled.
            _color = Color;
            yield return new WaitForSeconds(_frequency);
        }
    }

    protected void OnGUI()
    {
        if (!DisplayOnGUI)
        {
            return;
        }

        if (_style == null)
        {
            _style = new GUIStyle(GUI.skin.label);
            _style.normal.textColor = Color.white;
            _style.alignment = TextAnchor.MiddleCenter;
        }

        GUI.color = new Color(1f, 1f, 1f, 0.01f);
        // The rect is assigned back because GUI.Window returns the moved rect, which is how a drag
        // keeps its position from one frame to the next.
        _startRect = GUI.Window(_windowId, _startRect, DoMyWindow, string.Empty);
    }

    private void DoMyWindow(int windowID)
    {
        GUI.Label(new Rect(0, 0, _startRect.width, _startRect.height), Value, _style);
        if (_allowDrag)
        {
            // The drag area is the size of the screen, so pressing anywhere inside the window
            // drags it.
            GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
        }
    }
}
