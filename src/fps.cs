/*
 * Shows the frame time and frame rate in the top-left corner, computed from a smoothed frame time.
 */
using UnityEngine;

public class fps : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average that shifts 10% toward each new frame time. For example, 0.020 with a
        // 0.030 frame becomes 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // The label height is 2% of the screen height and the font size is 4%, both with integer
        // division.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
