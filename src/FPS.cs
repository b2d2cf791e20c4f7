using UnityEngine;

// It calculates frames/second over each updateInterval,
// so the value does not keep changing wildly.
//
// It is also fairly accurate at very low FPS counts (<10).
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame. This way we end up with
// correct overall FPS even if the interval renders something like
// 5.5 frames.

public class FPS : MonoBehaviour
{
	/// <summary>
	/// Last averaged reading, shared by all instances; it stays 0 until the first interval ends.
	/// </summary>
	public static float Value;
    private float updateInterval = 0.5F;
    private float accum = 0;
    // FPS accumulated over the interval
    private int frames = 0;
    // Frames drawn over the interval
    private float timeleft;
    // Left time for current interval
    private string text;
    
    int fpsXpos = Screen.width - 110;
    int fpsYpos = 10;
    
    GUIStyle fpsStyle;

    public void Start()
    {

        timeleft = updateInterval;
    }

    public void Update()
    {
        timeleft -= Time.deltaTime;
        // Dividing timeScale by the real frame time gives this frame's rate scaled by game speed,
        // so slow motion lowers the reading; zero timeScale adds zero.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;

        // Interval ended - update text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            text = string.Format("{0:F2} FPS", fps);
			Value = fps;
 
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }
}
