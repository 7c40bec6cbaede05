/*
 * Shows a newly gained power stone and its description, then waits for a tap to close it.
 * GainStone records the stone, plays its appear animation and sound, and grants it at once. Update
 * then steps through a fixed sequence: the description appears after lag seconds, input is
 * accepted after lookLag more seconds, and a click in the editor or a finished touch on device
 * hides the UI and calls AnimTalnetBack(0). Start must run first, because it fetches the managers
 * from GobalGameObjects slots 1 and 4.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class GainStones : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] stones;
	
	public UnityEngine.GameObject[] description;
	
	public PropertyManager ptrProperty;
	
	/// <summary>
	/// The three flags run in order: showDesc, then lookDesc, then waitTap. Each one clears itself
	/// and sets the next, and all of them share timer.
	/// </summary>
	private bool waitTap;
	
	private bool showDesc;
	
	private bool lookDesc;
	
	private float timer;
	
	private float lag;
	
	private float lookLag;
	
	/// <summary>
	/// Holds the stone number as index plus 1, and -1 until a stone is gained; it selects the
	/// description text and the value passed on to the cannon and property manager.
	/// </summary>
	private int curGet;
	
	private SubLevelManager ptrSubLevelManager;
	
	private Cannon_Player cannonData;
	
	public GainStones()
	{
		this.lag = 1.5f;
		this.lookLag = 2;
		this.curGet = -1;
	}
	
	public virtual void Start()
	{
		this.ptrSubLevelManager = ((SubLevelManager)GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent(typeof(SubLevelManager)));
		this.cannonData = ((Cannon_Player)GobalGameObjects.GetAt(4).GetComponent(typeof(Cannon_Player)));
	}
	
	public virtual void GainStone(int index)
	{
		// index is zero-based into stones, so index 0 shows stones[0] and sets curGet to 1.
		this.curGet = (index + 1);
		this.stones[index].active = true;
		this.stones[index].animation.Play("StoneAppear");
		// Sound plays only when PlayerData.Audio is 1.
		if (PlayerData.Audio == 1)
		{
			base.audio.Play();
		}
		this.showDesc = true;
		this.GetStone();
	}
	
	public virtual void Update()
	{
		if (this.showDesc)
		{
			this.timer += UnityEngine.Time.deltaTime;
			if (this.timer > this.lag)
			{
				this.ShowDescription();
				this.lookDesc = true;
				this.showDesc = false;
				this.timer = 0;
			}
		}
		if (this.lookDesc)
		{
			this.timer += UnityEngine.Time.deltaTime;
			if (this.timer > this.lookLag)
			{
				this.waitTap = true;
				this.lookDesc = false;
				this.timer = 0;
			}
		}
		if (this.waitTap)
		{
			// The editor reads the mouse button and devices read touches, so only one input path
			// is active at a time.
			if (UnityEngine.Application.isEditor)
			{
				if (UnityEngine.Input.GetButtonDown("Fire1"))
				{
					this.waitTap = false;
					this.HideUI();
					this.ptrSubLevelManager.AnimTalnetBack(0);
				}
			}
			else
			{
				int count = UnityEngine.Input.touchCount;
				for (int i = 0; i < count; i++)
				{
					UnityEngine.Touch touch = UnityEngine.Input.GetTouch(i);
					// A touch counts when it is lifted or cancelled, not when it first lands.
					if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine.TouchPhase.Canceled)
					{
						this.waitTap = false;
						this.HideUI();
						this.ptrSubLevelManager.AnimTalnetBack(0);
						break;
					}
				}
			}
		}
	}
	
	private void ShowDescription()
	{
		for (int i = 0; i < this.description.Length; i++)
		{
			this.description[i].active = true;
		}
		// Only the first description object's SpriteText is rewritten; a curGet outside 1 to 4
		// leaves its text unchanged.
		SpriteText textMesh = ((SpriteText)this.description[0].GetComponent(typeof(SpriteText)));
		switch (this.curGet)
		{
		case 1:
			textMesh.Text = UnityEngine.Color.red + "Hephaestus's Forging Rock\n" + UnityEngine.Color.white + "Causes his victim to burst into\nflames.\nMakes 20 damage per sec for 5 sec.";
			break;
		case 2:
			textMesh.Text = UnityEngine.Color.green + "Goblin's Wisdom\n" + UnityEngine.Color.white + "Equips the cannon with missile.\nIt's good at striking air units.";
			break;
		case 3:
			textMesh.Text = "[#3366FF]Frozen Stone\n" + UnityEngine.Color.white + "Freezes his victim for 2 sec,\nbut less damge";
			break;
		case 4:
			textMesh.Text = "[#9900CC]Zeus's Power\n" + UnityEngine.Color.white + "Summons a bolt of lightning from\nthe heavens to strike a huge range,\nbut less damage.";
			break;
		}
	}
	
	private void HideDescription()
	{
		for (int i = 0; i < this.description.Length; i++)
		{
			this.description[i].active = false;
		}
	}
	
	private void HideUI()
	{
		this.stones[(this.curGet - 1)].active = false;
		this.HideDescription();
	}
	
	private void GetStone()
	{
		// Prevents granting anything before GainStone has set a stone.
		if (this.curGet == -1)
		{
			return;
		}
		this.cannonData.PropGet(this.curGet);
		// Stone 2 is updated with PlayerData.Prop_Use as its level; the other stones pass their
		// own number as the second argument.
		if (this.curGet == 2)
		{
			int propLv = PlayerData.Prop_Use;
			this.ptrProperty.UpdateStone(this.curGet, propLv);
		}
		else
		{
			this.ptrProperty.UpdateStone(this.curGet, this.curGet);
		}
	}
	
	public virtual void Main()
	{
	}
}
