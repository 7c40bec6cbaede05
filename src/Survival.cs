/*
 * Controls the survival stage picker with a two-tap scheme. The first tap on a stage moves the
 * selection circle onto that button and plays a sound. A second tap on the same stage asks the
 * scene's LevelManager to start survival for it and hides the picker. Init resets the selection
 * and applies each stage's lock state from PlayerData. selectIndex holds the highlighted stage, 1
 * to 3, or -1 for none.
 */
using System;
using UnityEngine;

[Serializable]
public class Survival : MonoBehaviour
{
	public UIButton survival1;
	public GameObject survival1_Lock;
	public UIButton survival2;
	public GameObject survival2_Lock;
	public UIButton survival3;
	public GameObject survival3_Lock;
	public GameObject selectCircle;
	public AudioClip selectAudio;
	private int selectIndex;

	public Survival()
	{
	}

	public virtual void Init()
	{
		// Resetting to -1 means the first tap after opening never launches a stage, even one
		// selected last time.
		this.selectIndex = -1;
		this.selectCircle.active = false;
		PlayerData.GetSurvivalData();
		// A locked stage (0) gets a disabled button and keeps its lock icon; an unlocked stage (1)
		// has its lock hidden. Buttons aren't re-enabled here, and other values change nothing.
		if (PlayerData.Stage1UnLock == 0)
		{
			this.survival1.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else if (PlayerData.Stage1UnLock == 1)
		{
			this.survival1_Lock.active = false;
		}
		if (PlayerData.Stage2UnLock == 0)
		{
			this.survival2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else if (PlayerData.Stage2UnLock == 1)
		{
			this.survival2_Lock.active = false;
		}
		if (PlayerData.Stage3UnLock == 0)
		{
			this.survival3.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else if (PlayerData.Stage3UnLock == 1)
		{
			this.survival3_Lock.active = false;
		}
	}

	public virtual void SelectStage1()
	{
		// A second tap on the already selected stage starts it; tapping a different stage only
		// moves the selection.
		if (this.selectIndex == 1)
		{
			LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
			levelManager.Survival(1);
			this.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.selectCircle.active = true;
			// The circle takes the button's x and y but keeps its own z.
			Vector3 position = this.selectCircle.transform.position;
			position.x = this.survival1.transform.position.x;
			this.selectCircle.transform.position = position;
			position = this.selectCircle.transform.position;
			position.y = this.survival1.transform.position.y;
			this.selectCircle.transform.position = position;
			this.selectIndex = 1;
			// Plays only when sound is on, and needs an AudioSource on this object.
			if (PlayerData.Audio == 1)
			{
				this.audio.PlayOneShot(this.selectAudio);
			}
		}
	}

	public virtual void SelectStage2()
	{
		if (this.selectIndex == 2)
		{
			LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
			levelManager.Survival(2);
			this.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.selectCircle.active = true;
			Vector3 position = this.selectCircle.transform.position;
			position.x = this.survival2.transform.position.x;
			this.selectCircle.transform.position = position;
			position = this.selectCircle.transform.position;
			position.y = this.survival2.transform.position.y;
			this.selectCircle.transform.position = position;
			this.selectIndex = 2;
			if (PlayerData.Audio == 1)
			{
				this.audio.PlayOneShot(this.selectAudio);
			}
		}
	}

	public virtual void SelectStage3()
	{
		if (this.selectIndex == 3)
		{
			LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
			levelManager.Survival(3);
			this.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.selectCircle.active = true;
			Vector3 position = this.selectCircle.transform.position;
			position.x = this.survival3.transform.position.x;
			this.selectCircle.transform.position = position;
			position = this.selectCircle.transform.position;
			position.y = this.survival3.transform.position.y;
			this.selectCircle.transform.position = position;
			this.selectIndex = 3;
			if (PlayerData.Audio == 1)
			{
				this.audio.PlayOneShot(this.selectAudio);
			}
		}
	}

	public virtual void Main()
	{
	}
}
