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
		this.speed = 0.5F;
		this.flickerMax = 5;
		this.alphaAdd = true;
	}

	public virtual void Update()
	{
		float num;
		UnityEngine.Color color;
		int num2;
		UnityEngine.Color color2;
		float num3;
		UnityEngine.Color color3;
		float num4;
		UnityEngine.Color color4;
		if (this.alphaAdd)
		{
			num = this.renderer.material.color.a + this.speed * Time.deltaTime;
			color = this.renderer.material.color;
			color.a = num;
			this.renderer.material.color = color;
			if (this.renderer.material.color.a >= 1.0F)
			{
				num2 = 1;
				color2 = this.renderer.material.color;
				color2.a = num2;
				this.renderer.material.color = color2;
				this.alphaAdd = false;
			}
		}
		else
		{
			num3 = this.renderer.material.color.a - this.speed * Time.deltaTime;
			color3 = this.renderer.material.color;
			color3.a = num3;
			this.renderer.material.color = color3;
			if (this.renderer.material.color.a <= 0.5F)
			{
				num4 = 0.5F;
				color4 = this.renderer.material.color;
				color4.a = num4;
				this.renderer.material.color = color4;
				this.alphaAdd = true;
				this.flickerCounter++;
				if (this.flickerCounter >= this.flickerMax)
				{
					this.gameObject.active = false;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
