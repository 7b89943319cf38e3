/*
 * Shows frames per second. Update counts frames until a second has passed, then stores the count
 * as text. OnGUI draws that text, which stays null for the first second.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public Rect position = new Rect(0, 0, 100, 100);
    public GUIStyle style;

    private int count;
    private float time;
    private string text;

    void Start()
    {
        
    }

    void Update()
    {
        time += Time.deltaTime;
        count++;
        
        // Time restarts at 0, dropping any overshoot. For example, 60 frames in about 1.0 s shows
        // "60 FPS".
        if (time >= 1.0f)
        {
            text = count + " FPS";
            time = 0;
            count = 0;
        }
    }
    
    void OnGUI()
    {
        GUI.Label(position, text, style);
    }
}
