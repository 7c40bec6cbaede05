/*
 * Holds the running score as an int. AddScore adds to it and refreshes the attached text, while
 * InitScore only zeroes it.
 */
using System;
using UnityEngine;

[Serializable]
public class Score : MonoBehaviour
{
	private int score;
	public SpriteText ptrText;

	public Score()
	{
	}

	public virtual void InitScore()
	{
		this.score = 0;
	}

	public virtual void AddScore(int value)
	{
		// Checked addition throws OverflowException instead of wrapping past int.MaxValue.
		this.score = checked(this.score + value);
		this.ptrText.Text =  string.Empty + this.score;
	}

	public virtual int GetScore()
	{
		return this.score;
	}

	public virtual void Main()
	{
	}
}
