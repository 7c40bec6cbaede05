/*
 * Pulses this object's material alpha between 0.5 and 1, then deactivates the object after five
 * falls to 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class UITips : MonoBehaviour
{
	private float speed;
	private int flickerMax;
	private int flickerCounter;
	private bool alphaAdd;

	public UITips()
	{
		// At 0.5 per second each half of a pulse takes about 1 s once the alpha is in range.
		this.speed = 0.5F;
		this.flickerMax = 5;
		this.alphaAdd = true;
	}

	public virtual void Update()
	{
		UnityEngine.Color color;
		if (this.alphaAdd)
		{
			color = this.renderer.material.color;
			color.a += this.speed * Time.deltaTime;
			this.renderer.material.color = color;
			if (this.renderer.material.color.a >= 1.0F)
			{
				color = this.renderer.material.color;
				color.a = 1;
				this.renderer.material.color = color;
				this.alphaAdd = false;
			}
		}
		else
		{
			color = this.renderer.material.color;
			color.a -= this.speed * Time.deltaTime;
			this.renderer.material.color = color;
			if (this.renderer.material.color.a <= 0.5F)
			{
				color = this.renderer.material.color;
				color.a = 0.5F;
				this.renderer.material.color = color;
				this.alphaAdd = true;
				this.flickerCounter++;
				if (this.flickerCounter >= this.flickerMax)
				{
					// The object is deactivated rather than destroyed. flickerCounter isn't reset,
					// so a reactivated tip hides again after its next fall.
					this.gameObject.active = false;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
