/*
 * Shows a frame-rate readout in the top-left corner of the screen, computed from a frame time that
 * is smoothed each frame.
 */
using UnityEngine;
 
public class FPSCounter : MonoBehaviour {
 
    public bool SetTargetFrameRate = true;
    
    private float deltaTime = 0.0f;
 
    void Start()
    {
	
    }

    void Update ()
    {
	    // Each frame moves the estimate 10% of the way toward the latest unscaled frame time. At a
	    // steady 60 fps it settles near 0.0167 s, and a single slow frame only shifts it slightly.
	    deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
	    int w = Screen.width, h = Screen.height;
	    GUIStyle style = new GUIStyle();
	    
	    // Text height is 2% of the screen height in integer math, so a 1080-pixel-high screen
	    // gives 21 pixels.
	    Rect rect = new Rect(0, 0, w, h * 2 / 100);
	    style.alignment = TextAnchor.UpperLeft;
	    style.fontSize = h * 2 / 100;
	    style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	    float fps = 1.0f / deltaTime;
	    
	    GUI.Label(rect, Mathf.RoundToInt(fps).ToString () + " fps", style);
    }
}
