/*
 * Holds two inspector-assigned GameObject arrays, eggDragonMangers and tracks, for other scripts
 * to read.
 */
using System;

[Serializable()]
public class EggDragonIndex : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] eggDragonMangers;
	
	public UnityEngine.GameObject[] tracks;
	
	public EggDragonIndex()
	{
	}
	
	public virtual void Main()
	{
	}
}
