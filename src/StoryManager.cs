/*
 * Publishes the two inspector-assigned aside text objects through static fields so any code can
 * blank both lines.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour {
	
	public GameObject guiAsideLine1;
	public GameObject guiAsideLine2;
	
	static public GameObject asideFirstLine;
	static public GameObject asideSecLine;
	
	public virtual void Start ()
	{
		asideFirstLine=guiAsideLine1;
		asideSecLine=guiAsideLine2;
	}
	

	/// <summary>
	/// Relies on Start having assigned both static fields first.
	/// </summary>
	static public void End()
	{
		asideFirstLine.guiText.text=string.Empty;
		asideSecLine.guiText.text=string.Empty;
	}
	

	public virtual void Main(){}
}
