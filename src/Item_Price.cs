using System;
using UnityEngine;

[System.Serializable]
public class Item_Price : MonoBehaviour {
	
	public Item_Price()
	{
	}
	
	// Use this for initialization
	
	public virtual void Start () {
		
		SpriteText textMesh = GetComponent<SpriteText>();
		textMesh.Text = ""+PlayerData.ItemPrice;    
	}
	
	// Update is called once per frame
	
	public virtual void Update () {
		
	}
}
