/*
 * Animates a sprite every changeTimer seconds in one of two modes. One mode steps the main texture
 * offset through a grid of lie columns by hang rows on the shared material. The other cycles
 * through an array of materials and can deactivate the object after one full pass.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class FrameAnimation : UnityEngine.MonoBehaviour
{
	public bool changeOffset;
	
	public bool once;
	
	public float hang;
	
	public float lie;
	
	public float changeTimer;
	
	public UnityEngine.Material[] material;
	
	private float timer;
	
	private float hangCount;
	
	private float lieCount;
	
	private int counter;
	
	public FrameAnimation()
	{
		this.changeOffset = true;
		this.hangCount = 1;
		this.lieCount = 1;
	}
	
	public virtual void Update()
	{
		this.timer += UnityEngine.Time.deltaTime;
		if (this.changeOffset)
		{
			if (this.timer > this.changeTimer)
			{
				// Columns advance first and wrap back to 1, then the row advances. With lie 4, the
				// column offsets go 2/4, 3/4 and 4/4, then 1/4 on the next row.
				this.lieCount += 1;
				if (this.lieCount > this.lie)
				{
					this.lieCount = 1;
					this.hangCount += 1;
					if (this.hangCount > this.hang)
					{
						this.hangCount = 1;
					}
				}
				UnityEngine.Vector2 offset = new UnityEngine.Vector2(this.lieCount / this.lie, this.hangCount / this.hang);
				// The shared material is changed, so every renderer that uses it shows the same
				// frame.
				base.renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
				this.timer = 0;
			}
		}
		else if (this.timer > this.changeTimer)
		{
			this.counter++;
			if (this.counter > (this.material.Length - 1))
			{
				this.counter = 0;
				// After the last material, counter wraps to 0; with once set, the object is
				// hidden, though material 0 is still assigned.
				if (this.once)
				{
					base.gameObject.active = false;
				}
			}
			base.renderer.material = this.material[this.counter];
			this.timer = 0;
		}
	}
	
	public virtual void Main()
	{
	}
}
