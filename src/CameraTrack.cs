/*
 * Acts as a camera waypoint that fires scripted events once reached. ArriveEvent spawns monsters
 * from each linked manager, starts fights on managers looked up by name, can make the tagged sword
 * master appear, drops lightning at set positions and activates an energy wall. ShowAside and
 * ResetAside write and clear the two caption lines held by StoryManager. The marker's own renderer
 * is hidden from the start, so the waypoint itself is never drawn.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class CameraTrack : MonoBehaviour
{
	public float stayTime;
	public String[] asides;
	public GameObject[] monsterManagers;
	public string StartFightManagerName;
	public string StartFightManagerName2;
	public float speed;
	public float rotateSpeed;
	public float disFromEnd;
	public float maskSpeed;
	public bool swordMasterAppear;
	
	public GameObject thunderPrefab;
	public Vector3[] thunderPos;
	
	public GameObject energyWall;
	
	
	private float rectX;
	private float rectY;
	private float width;
	private float height;
	
	/// <summary>
	/// These are defaults only; values serialized on the component in the scene replace them.
	/// </summary>
	public CameraTrack() {
		speed = 10.0f;
		rotateSpeed = 0.5f;
		disFromEnd = 10.0f;
		maskSpeed = 150.0f;
	}
	
	public virtual void Start()
	{
		renderer.enabled = false;
	}
	
	public virtual void ShowAside()
	{
		// With no captions the current caption text is left untouched; entries past the second are
		// never shown.
		if ((asides.Length == 0))
		{
			return ;
		}
		StoryManager.asideFirstLine.guiText.text = asides[0];
		if ((asides.Length > 1))
		{
			StoryManager.asideSecLine.guiText.text = asides[1];
		}
	}
	
	public virtual void ResetAside()
	{
		StoryManager.asideFirstLine.guiText.text = string.Empty;
		StoryManager.asideSecLine.guiText.text = string.Empty;
	}
	
	public virtual void ArriveEvent()
	{
		int i;
		MonsterManager manager1;
		// Every listed manager gets CreateMonster before any StartFight call below runs.
		if ((monsterManagers.Length != 0))
		{
			i = 0;
			while ((i < monsterManagers.Length))
			{
				manager1 = (MonsterManager)monsterManagers[i].GetComponent(typeof(MonsterManager));
				manager1.CreateMonster();
				i++;
			}
		}
		MonsterManager manager;
		// An empty name skips the lookup; a set name must match an active object carrying
		// MonsterManager, because the result of Find is used directly.
		if ((StartFightManagerName != string.Empty))
		{
			manager = (MonsterManager)UnityEngine.GameObject.Find(StartFightManagerName).GetComponent(typeof(MonsterManager));
			manager.StartFight();
		}
		if ((StartFightManagerName2 != string.Empty))
		{
			manager = (MonsterManager)UnityEngine.GameObject.Find(StartFightManagerName2).GetComponent(typeof(MonsterManager));
			manager.StartFight();
		}
		if (swordMasterAppear) {
			GameObject master = GameObject.FindWithTag("SwordMaster");
			SwordMaster swordmaster = (SwordMaster)master.GetComponent(typeof(SwordMaster));
			swordmaster.Appear();
		}
		
		if(thunderPrefab!=null && thunderPos.Length>0)
		{
			i=0;
			while(i<thunderPos.Length)
			{
				Instantiate(thunderPrefab, thunderPos[i], thunderPrefab.transform.rotation);
				i++;
			}
		}
		
		if(energyWall!=null)
			energyWall.SetActiveRecursively(true);
		
		
	}
	
	public virtual void Main()
	{
	}
	
}
