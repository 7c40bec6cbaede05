/*
 * Builds a static lookup of scene objects. Awake finds each name in objectName and stores the
 * result at the same index, and GetAt returns the entry at a given index. Other scripts depend on
 * fixed positions, such as slot 4 for the cannon, so the order of objectName matters.
 * GameObject.Find returns null for a missing or inactive object, and that null is stored as is.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class GobalGameObjects : UnityEngine.MonoBehaviour
{
	public string[] objectName;
	
	private static UnityScript.Lang.Array gobalObjects;
	
	public static UnityEngine.Transform corsair;
	
	public GobalGameObjects()
	{
	}
	
	public virtual void Awake()
	{
		// Each Awake replaces the whole static list, so the last instance to wake decides its
		// contents.
		GobalGameObjects.gobalObjects = new UnityScript.Lang.Array();
		for (int idx = 0; idx < this.objectName.Length; idx++)
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find(objectName[idx]);
			GobalGameObjects.gobalObjects.Add(go);
		}
	}
	
	public static UnityEngine.GameObject GetAt(int index)
	{
		object o = GobalGameObjects.gobalObjects[index];
		if (!(o is UnityEngine.GameObject))
		{
			o = RuntimeServices.Coerce(o, typeof(UnityEngine.GameObject));
		}
		return ((UnityEngine.GameObject)o);
	}
	
	public virtual void Main()
	{
	}
}
