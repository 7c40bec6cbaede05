/*
 * Measures frames per second using real time. Update counts frames and, every updateInterval
 * seconds, divides the count by the elapsed time and resets the count. OnGUI draws the last result
 * in the top-left corner with two decimals.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class FPS : UnityEngine.MonoBehaviour
{
	public int updateInterval;
	
	private double lastInterval;
	
	private int frames;
	
	private float fps;
	
	public FPS()
	{
		this.updateInterval = 1;
	}
	
	public virtual void Start()
	{
		this.lastInterval = UnityEngine.Time.realtimeSinceStartup;
		this.frames = 0;
	}
	
	public virtual void Update()
	{
		this.frames++;
		float now = UnityEngine.Time.realtimeSinceStartup;
		if (now > (this.lastInterval + this.updateInterval))
		{
			// For example, 61 frames over 1.02 seconds gives about 59.80.
			this.fps = (float)(this.frames / (now - this.lastInterval));
			this.frames = 0;
			this.lastInterval = now;
		}
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(5, 5, 100, 20), this.fps.ToString("f2"));
	}
	
	public virtual void Main()
	{
	}
}
