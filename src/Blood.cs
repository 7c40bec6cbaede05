/*
 * Fades out and removes a blood mark. It stays fully shown for 4 seconds, then loses alpha over
 * the next second and is destroyed once 5 seconds have passed.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class Blood : UnityEngine.MonoBehaviour
{
	private float timer;
	
	public Blood()
	{
	}
	
	public virtual void Update()
	{
		timer += UnityEngine.Time.deltaTime;
		if (timer > 4)
		{
			UnityEngine.Color color = base.renderer.material.color;
			// Alpha drops by deltaTime each frame, so it loses about one full unit during the last
			// second.
			color.a = base.renderer.material.color.a - UnityEngine.Time.deltaTime;
			base.renderer.material.color = color;
			if (timer > 5)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
