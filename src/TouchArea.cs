using System;
using UnityEngine;

[Serializable]
public class TouchArea : MonoBehaviour
{
	public Material backGround;
	public SpriteText text;
	private float speed;
	private int flickerMax;
	private int flickerCounter;
	private bool alphaAdd;

	public TouchArea()
	{
		this.speed = 0.5F;
		this.flickerMax = 3;
		this.alphaAdd = true;
	}

	public virtual void Init()
	{
		int num = 0;
		UnityEngine.Color color = this.backGround.color;
		color.a = num;
		this.backGround.color = color;
		this.text.Text = "Touch\n Zone" ;
	}

	public virtual void Update()
	{
		float num;
		UnityEngine.Color color;
		float num2;
		UnityEngine.Color color2;
		float num3;
		UnityEngine.Color color3;
		int num4;
		UnityEngine.Color color4;
		if (this.alphaAdd)
		{
			num = this.backGround.color.a + this.speed * Time.deltaTime;
			color = this.backGround.color;
			color.a = num;
			this.backGround.color = color;
			if (this.backGround.color.a >= 0.6F)
			{
				num2 = 0.6F;
				color2 = this.backGround.color;
				color2.a = num2;
				this.backGround.color = color2;
				this.alphaAdd = false;
			}
		}
		else
		{
			num3 = this.backGround.color.a - this.speed * Time.deltaTime;
			color3 = this.backGround.color;
			color3.a = num3;
			this.backGround.color = color3;
			if (this.backGround.color.a <= 0.0F)
			{
				num4 = 0;
				color4 = this.backGround.color;
				color4.a = num4;
				this.backGround.color = color4;
				this.alphaAdd = true;
				this.flickerCounter++;
				if (this.flickerCounter >= this.flickerMax)
				{
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
