/*
 * Spawns floating red damage numbers for critical hits and moves them upward. ReduceHPOnUI creates
 * a TextMesh near the monster, rotated along the line from the cannon, and records it with an age
 * of zero in two parallel arrays. Update lifts each number by upSpeed per second, ages it, and
 * destroys it after upTime seconds. The cannon is fetched from GobalGameObjects slot 4 in Start.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class HPTextControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.TextMesh textPrefab;
	
	public float upSpeed;
	
	public float upTime;
	
	/// <summary>
	/// text and serviveTime are parallel arrays: entry i in each belongs to the same number, and
	/// both entries are added and removed together.
	/// </summary>
	private UnityScript.Lang.Array text;
	
	private UnityScript.Lang.Array serviveTime;
	
	private UnityEngine.GameObject cannon;
	
	public HPTextControl()
	{
		this.upSpeed = 2;
		this.upTime = 3;
	}
	
	public virtual void Start()
	{
		this.text = new UnityScript.Lang.Array();
		this.serviveTime = new UnityScript.Lang.Array();
		this.cannon = GobalGameObjects.GetAt(4);
	}
	
	public virtual void Update()
	{
		for (int i = 0; i < this.text.length; i++)
		{
			object o = this.text[i];
			if (!(o is UnityEngine.TextMesh))
			{
				o = RuntimeServices.Coerce(o, typeof(UnityEngine.TextMesh));
			}
			UnityEngine.TextMesh textMesh = ((UnityEngine.TextMesh)o);
			textMesh.transform.position = (textMesh.transform.position + (UnityEngine.Vector3.up * this.upSpeed * UnityEngine.Time.deltaTime));
			// The age is read as a boxed float, increased and written back before the lifetime
			// check.
			float time = RuntimeServices.UnboxSingle(this.serviveTime[i]);
			time += UnityEngine.Time.deltaTime;
			this.serviveTime[i] = time;
			if (time > this.upTime)
			{
				// With the default upSpeed of 2 and upTime of 3, a number rises about 6 units
				// before it is removed.
				this.text.RemoveAt(i);
				this.serviveTime.RemoveAt(i);
				UnityEngine.Object.Destroy(textMesh.gameObject);
				i--;
			}
		}
	}
	
	public virtual void ReduceHPOnUI(UnityEngine.Transform monster, int hp)
	{
		// Numbers appear only when Shoot.attackType is Critical, and hp values of 0 or 20 are
		// skipped.
		if (Shoot.attackType != AttackType.Critical || hp == 0 || hp == 20)
		{
			return;
		}
		UnityEngine.Vector3 position = monster.transform.position;
		// The text is placed 10 units toward negative z from the monster's position.
		position -= UnityEngine.Vector3.forward * 10;
		UnityEngine.TextMesh text = ((UnityEngine.TextMesh)UnityEngine.Object.Instantiate(this.textPrefab, position, UnityEngine.Quaternion.identity));
		UnityEngine.Vector3 direction = (position - this.cannon.transform.position);
		UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(direction, UnityEngine.Vector3.up);
		text.transform.rotation = rotation;
		// Setting the sharedMaterial colour affects every text that uses that material.
		text.renderer.sharedMaterial.color = UnityEngine.Color.red;
		// The label is the value followed by an exclamation mark, so 45 becomes "45!".
		text.text = string.Empty + hp;
		text.text = text.text + "!";
		text.characterSize = 2;
		this.text.Add(text);
		this.serviveTime.Add(((float)0));
	}
	
	public virtual void Main()
	{
	}
}
