/*
 * Destroys the parent object if there is one, and otherwise this object itself, so a nested effect
 * removes its whole container.
 */
using System;

[Serializable()]
public class DestroyWhenPlayed : UnityEngine.MonoBehaviour
{
	public DestroyWhenPlayed()
	{
	}
	
	public virtual void Destroy()
	{
		if (base.gameObject.transform.parent != null)
		{
			UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
