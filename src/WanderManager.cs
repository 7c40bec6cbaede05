/*
 * Hands out wander destinations from one of two waypoint lists, either cycling in order or picking
 * randomly. Only one destination is outstanding until Arrive is called.
 */
using UnityEngine;

public class WanderManager : MonoBehaviour {
	
	public bool rand;
	
	public Vector3 [] mainTracks;
	public Vector3 [] secondaryTracks;
	
	private bool haveADest = false;
	
	
	private Vector3[] tracks;
	private int wanderIndex;
	private Vector3 dest;
	
	/// <summary>
	/// tracksNum 1 selects mainTracks and 2 selects secondaryTracks; other values keep the current
	/// list, and the index resets so the next pick starts fresh.
	/// </summary>
	public virtual void StartWnader(int tracksNum)
	{
		if (tracksNum==1)tracks = mainTracks;
		else if (tracksNum==2) tracks = secondaryTracks;
		wanderIndex = -1;
	}
	
	public virtual UnityScript.Lang.Array GetDestination()
	{
		if (haveADest)
		  return new UnityScript.Lang.Array( false);
		
		if (rand)
		{
			int length = tracks.Length;
			// Rerolls until the index differs from the previous one, unless the list has only one
			// entry.
			while(true)
			{  
				int randIndex = Random.Range(0, length);
				if (randIndex==wanderIndex && length>1) continue;
				else {wanderIndex = randIndex;  break;}
			}
		}
		else
		{
			// Sequential mode with three tracks yields 0, 1, 2, then wraps to 0.
			if (wanderIndex==-1) wanderIndex = 0;
			else
			{
				wanderIndex++;
				if (wanderIndex>(tracks.Length-1))
				 wanderIndex = 0;
			}		
		}
		
		dest = tracks[wanderIndex];
		haveADest = true;
		return new UnityScript.Lang.Array(true, dest);
	}
	
	public virtual void Arrive()
	{
		haveADest = false;
	}
	
	public virtual int GetIndex()
	{
		return this.wanderIndex;
	}
	
	public virtual void Main(){}
}
