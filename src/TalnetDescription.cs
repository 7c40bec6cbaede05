/*
 * Shows text on the SpriteText found on the same GameObject in Start; Describe replaces it, so it
 * needs Start to have run.
 */
using UnityEngine;

[System.Serializable]
public class TalnetDescription : MonoBehaviour
{
	public TalnetStateManager manager;
	private SpriteText ptrSpriteText;
	
	public virtual void Start()
	{
		ptrSpriteText = GetComponent(typeof(SpriteText)) as SpriteText;
	}
	
	public virtual void Describe(string text)
	{
		ptrSpriteText.Text = text;
	}
}
