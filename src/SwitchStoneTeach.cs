/*
 * Tutorial for switching energy stones. Init shows the attack GUI meshes, sets the entrance toggle
 * to state 0 and shows the entrance hint. ShowSelectWindHit then swaps to the wind hint, and
 * SelectWindBullet hides it and loads a sublevel. Start must run first because it caches the
 * sublevel manager used at the end.
 */
using UnityEngine;

[System.Serializable]
public class SwitchStoneTeach : MonoBehaviour {
	
	public GameObject clickEntranceHit;
	public GameObject selectWindHit;
	public GameObject attackGUI;
	
	public GameObject entrance;
	
	public PropertyManager ptrPropertyManager;
	private SubLevelManager ptrSubLevelManager;
	
	public virtual void Start() {
		ptrSubLevelManager = GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent<SubLevelManager>();
	}
	
	public virtual void Init() {
		var meshes = attackGUI.GetComponentsInChildren<MeshRenderer>();
		for(var i = 0; i < meshes.Length; i ++)
			meshes[i].enabled = true;
		
		//close entrance
		
		if (entrance.active) {
			// Only an active entrance is reset to toggle state 0.
			UIStateToggleBtn script = entrance.GetComponent<UIStateToggleBtn>();
			script.SetToggleState(0);
		}		
		
		clickEntranceHit.SetActiveRecursively(true);
		ptrPropertyManager.TeachEtrance();
	}
	
	public virtual void ShowSelectWindHit() {
		clickEntranceHit.SetActiveRecursively(false);
		selectWindHit.SetActiveRecursively(true);
		ptrPropertyManager.TeachWind();
	}
	
	public virtual void SelectWindBullet() {
		selectWindHit.SetActiveRecursively(false);
		ptrSubLevelManager.LoadLevel(Globle.MaxSublevel_01 - 1);
	}
}
