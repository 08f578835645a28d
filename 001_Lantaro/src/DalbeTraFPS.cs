/*
 * Shows a message and the frame rate at the top of the screen, and keeps doing so across scene
 * loads. Update smooths the frame time, and OnGUI turns it into FPS and draws the text twice:
 * first a dark shadow, then a copy colored by speed.
 */
using UnityEngine;

public class DalbetraFPS : MonoBehaviour
{
    float deltaTime = 0.0f;
    public string messageStr;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Moving average that goes 10% of the way toward each new frame time. From 0.020 with a
        // 0.030 frame it becomes 0.021, which is about 48 FPS.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(3, 4, w, h * 0.04f);
        float tscale = Time.timeScale;
        float msec = tscale > 0 ? deltaTime * 1000.0f : 0.0f;
        float fps = tscale > 0 ? 1.0f / deltaTime : 0.0f;
        string text = string.Format("{0} ({1:0.} FPS)", messageStr, fps);
        style.alignment = TextAnchor.UpperCenter;
        style.fontSize = (int)rect.height;
        style.fontStyle = FontStyle.Bold;
        style.normal.textColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
        GUI.Label(rect, text, style);
        // Above 29 FPS is green and above 14 is yellow; otherwise red, which includes a paused
        // game (timeScale 0) reading 0.
        if (fps > 29)
            style.normal.textColor = new Color(0.0f, 0.85f, 0.0f, 1.0f);
        else if (fps > 14)
            style.normal.textColor = new Color(0.85f, 0.85f, 0.4f, 1.0f);
        else
            style.normal.textColor = new Color(0.85f, 0.0f, 0.0f, 1.0f);
        rect.x -= 3; rect.y -= 2;
        GUI.Label(rect, text, style);
    }
}
