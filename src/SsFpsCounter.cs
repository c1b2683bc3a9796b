/*
 * Counts frames in Update and shows the latest frame rate as a two-decimal label, refreshed once
 * more than half a second of real time has passed.
 */
using UnityEngine;

public class SsFpsCounter : MonoBehaviour
{
	private double lastInterval;
	private int frames = 0;
	private float fps;
	private float updateInterval = 0.5f;
	
	public void Start ()
	{
		this.lastInterval = Time.realtimeSinceStartup;
		this.frames = 0;
	}
	
	public void OnGUI ()
	{
		GUILayout.Label (this.fps.ToString ("f2"));
	}
	
	public void Update ()
	{
		++frames;
		
		float timeNow = Time.realtimeSinceStartup;
		
		if (timeNow > this.lastInterval + this.updateInterval) {
			// For example, 31 frames over 0.52 seconds gives about 59.6.
			this.fps = (float)(this.frames / (timeNow - this.lastInterval));
			
			this.frames = 0;
			this.lastInterval = timeNow;
		}
	}
}
