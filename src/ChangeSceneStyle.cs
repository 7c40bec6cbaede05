/*
 * Switches the scene between grass and ice themes after a delay. ChangeToIceStyle and
 * ChangeToGrassStyle only raise a flag. While a flag is set, Update counts time, and once
 * changeLag has passed it swaps which scene hierarchy is active and clears that flag. If both
 * flags are set, ice is applied first and grass follows after another changeLag.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class ChangeSceneStyle : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject grassScene;
	
	public UnityEngine.GameObject iceScene;
	
	public float changeLag;
	
	private float lagCounter;
	
	private bool toIceStyle;
	
	private bool toGrassStyle;
	
	public ChangeSceneStyle()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void ChangeToIceStyle()
	{
		this.toIceStyle = true;
	}
	
	public virtual void ChangeToGrassStyle()
	{
		this.toGrassStyle = true;
	}
	
	public virtual void Update()
	{
		if (this.toIceStyle || this.toGrassStyle)
		{
			this.lagCounter += UnityEngine.Time.deltaTime;
			if (this.lagCounter > this.changeLag)
			{
				if (this.toIceStyle)
				{
					this.ToIceStyle();
				}
				else if (this.toGrassStyle)
				{
					this.ToGrassStyle();
				}
				// Resetting the counter here makes a second pending request wait its own full
				// changeLag.
				this.lagCounter = 0;
			}
		}
	}
	
	private void ToIceStyle()
	{
		this.grassScene.SetActiveRecursively(false);
		this.iceScene.SetActiveRecursively(true);
		this.toIceStyle = false;
	}
	
	private void ToGrassStyle()
	{
		this.iceScene.SetActiveRecursively(false);
		this.grassScene.SetActiveRecursively(true);
		this.toGrassStyle = false;
	}
	
	public virtual void Main()
	{
	}
}
