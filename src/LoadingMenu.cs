/*
 * Shows one randomly chosen loading backdrop, plus frontCenter if assigned, just before a scene
 * load.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingMenu : MonoBehaviour
{
	public GameObject[] loadingBackGround;
	public GameObject frontCenter;

	public virtual void Loading()
	{
		// Integer Random.Range excludes its upper bound, so with three backdrops the index is 0, 1
		// or 2. The array needs at least one entry.
		int i = UnityEngine.Random.Range(0, this.loadingBackGround.Length);
		this.loadingBackGround[i].active = true;
		if (this.frontCenter != null)
		{
			this.frontCenter.active = true;
		}
	}

	public virtual void Main()
	{
	}
}
