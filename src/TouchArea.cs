/*
 * Fades the touch-zone background's alpha up to 0.6 and back down to 0, then destroys its game
 * object after three full cycles.
 */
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
		// At 0.5 alpha per second each rise and each fall takes 1.2 s. A cycle therefore lasts
		// about 2.4 s, and the object is gone after about 7.2 s if Init started it at 0.
		this.speed = 0.5F;
		this.flickerMax = 3;
		this.alphaAdd = true;
	}

	public virtual void Init()
	{
		UnityEngine.Color color = this.backGround.color;
		color.a = 0;
		this.backGround.color = color;
		this.text.Text = "Touch\n Zone" ;
	}

	public virtual void Update()
	{
		UnityEngine.Color color;
		if (this.alphaAdd)
		{
			color = this.backGround.color;
			color.a += this.speed * Time.deltaTime;
			this.backGround.color = color;
			if (this.backGround.color.a >= 0.6F)
			{
				color = this.backGround.color;
				color.a = 0.6F;
				this.backGround.color = color;
				this.alphaAdd = false;
			}
		}
		else
		{
			color = this.backGround.color;
			color.a -= this.speed * Time.deltaTime;
			this.backGround.color = color;
			if (this.backGround.color.a <= 0.0F)
			{
				color = this.backGround.color;
				color.a = 0;
				this.backGround.color = color;
				this.alphaAdd = true;
				// A cycle is counted only when the fade reaches 0.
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
