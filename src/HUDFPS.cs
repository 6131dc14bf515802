/*
 * Shows a frame rate in the attached GUIText, averaged over fixed intervals and coloured by speed.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour {

	// Attach this to a GUIText to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public  float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		// Without a GUIText the component disables itself, so Update never runs.
		if( !GetComponent<GUIText>() )
		{
			enabled = false;
			return;
		}
		timeleft = updateInterval;

		guiText.pixelOffset = new Vector2( Screen.width * .9f, Screen.height *.16f );

	}
	

	void Update()
	{
		// While paused (timeScale 0) a frame takes no time and has no rate: 0/0 would make accum NaN.
		if( Time.deltaTime == 0 )
			return;
		timeleft -= Time.deltaTime;
	    // Each frame adds its own instant rate. With timeScale 1, frames of 0.1 s and 0.2 s add 10
	    // and 5, which average to 7.5. A timeScale of 0.5 halves the reported value.
	    accum += Time.timeScale/Time.deltaTime;
		++frames;
	 
	    // Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
	        float fps = accum/frames;
	        string format = System.String.Format("{0:F2} FPS", fps);
	        
			guiText.text = format;
			// Below 10 is red, 10 up to 30 is yellow, and 30 and above is green.
			if(fps < 10)
				guiText.material.color = Color.red;
			else 
				if(fps < 30)
					guiText.material.color = Color.yellow;
				else
					guiText.material.color = Color.green;
	        timeleft = updateInterval;
	        accum = 0.0f;
	        frames = 0;
	    }
	}
}
