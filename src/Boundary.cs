/*
 * Boundary is a serializable pair of 2D min and max corners, both starting at zero.
 */
using System;

[Serializable()]
public class Boundary
{
	public UnityEngine.Vector2 min;
	
	public UnityEngine.Vector2 max;
	
	public Boundary()
	{
		this.min = UnityEngine.Vector2.zero;
		this.max = UnityEngine.Vector2.zero;
	}
}
