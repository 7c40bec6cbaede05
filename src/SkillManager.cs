/*
 * Runs the battle skill bar. Each skill button spends energy, scaled by the cannon's reduceEnergy,
 * and starts a timed effect. Its length comes from a fixed entry of the talent array, and each use
 * starts a shared cooldown over every unlocked button. UpdateEnergy enables or greys out buttons
 * by comparing each cost with the current energy. Update advances every active effect timer,
 * undoes that skill's changes when it expires, then animates the shared cooldown mask. Item
 * buttons trade talent points for an HP or energy refill.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {
	
	public SpriteText ptrPointLeft;
	public UIButton [] skills;
	public UIProgressBar [] masks;
	
	public GameObject [] effects;
	public TalnetStateManager talnetManager;
	
	public Cannon_Player cannonData;
	
	public Teach ptrTeach;
	
	private float curEnergy = 0;
	/// <summary>
	/// Energy cost per skill slot, indexed like skills and masks and filled through SetConsume;
	/// slot 2 is charged by PlayTimeStopEffect.
	/// </summary>
	private float [] consumes = new float[7];
	
	public Shoot shoot;
	
	private float injectEnergyTimer;
	private bool injectEnergy;
	
	private float doubleTimer;
	private bool useDouble;
	
	private float timeStopTimer;
	private bool timeStop;
	private MonsterManagerFather ptrMonsterManagerFather;
	
	private float shieldTimer;
	private bool shield;
	
	
	public Transform bombPrefab;
	private float atomicTimer;
	private float atomicTime;
	private bool atomic;
	
	/// <summary>
	/// Shared cooldown length in seconds; publicCDTimer counts toward it only while bPublicCD is
	/// set.
	/// </summary>
	private float publicCD = 1.5f;
	private float publicCDTimer;
	private bool bPublicCD;
	
	private bool teachInjection = false;
	private bool teachShield = false;
	public virtual void TeachInjection()
	{teachInjection = true;}
	public virtual void TeachShield()
	{teachShield = true;}
	
	public virtual void Awake ()
	{
		ptrPointLeft.Text=""+PlayerData.Talnet_PointsLeft;
		
		// Buttons stay hidden until UnLock activates them, and hidden buttons are skipped by the
		// energy and cooldown loops.
		for (int i=0; i<skills.Length; i++)
		   if (skills[i]!=null) skills[i].gameObject.active = false;		
	}
		
	public virtual void Start ()
	{
		this.ptrMonsterManagerFather=(MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
	}
	
	
	public virtual void UnLock(int index)
	{
		skills[index].gameObject.active = true;
	}
	
	public virtual void SetConsume(int i, float value)
	{
		consumes[i]=value;
	}
	
	public virtual void UpdateEnergy (float value)
	{
		curEnergy = value;
		for (int i=0; i<skills.Length; i++)
		{
			if (skills[i].gameObject.active==false) continue;
			// Example: consumes[i] of 50 with reduceEnergy 0.8 gives a cost of 40, so energy 35
			// disables the button and fills its mask to 1.
			float cost = consumes[i] * cannonData.GetData().reduceEnergy;
			if (cost<=value)
			{
				skills[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				masks[i].Value=0;
			}
			else
			{
				skills[i].SetControlState(UIButton.CONTROL_STATE.DISABLED);
				masks[i].Value=1;
			}
		}		
	}
	
	public virtual void ItemHP ()
	{
		// Refused when HP is already full or fewer than ItemPrice talent points remain; otherwise
		// the large amount refills HP and the price is deducted and redisplayed.
		if (cannonData.GetData().curHp== cannonData.GetData().maxHp || PlayerData.Talnet_PointsLeft<PlayerData.ItemPrice)
		  return;
		cannonData.ChangeHP(9999);
		this.PublicCD(true);
		PlayerData.Talnet_PointsLeft-=PlayerData.ItemPrice;
		ptrPointLeft.Text=""+PlayerData.Talnet_PointsLeft;
	}
	
	public virtual void ItemMP ()
	{
		if (cannonData.GetData().energyMax== cannonData.GetData().curEnergy || PlayerData.Talnet_PointsLeft<PlayerData.ItemPrice)
		  return;
		
		cannonData.ChangeEnergy(9999);
		this.PublicCD(true);
		PlayerData.Talnet_PointsLeft-=PlayerData.ItemPrice;
		ptrPointLeft.Text=""+PlayerData.Talnet_PointsLeft;
	}
	
	public virtual void InjectEnergy ()
	{
		if (teachInjection)
		{
			if (ptrTeach!=null)
			   ptrTeach.TapInjectionButton();
			teachInjection = false;
		}
		
		// Shot speeds stay raised at 20/15 until Update sees the timer pass talent slot 0's
		// LastTime and restores 10/6.
		injectEnergy=true;
		injectEnergyTimer = 0;
		shoot.originalSpeed=20;
		shoot.recoverySpeed=15;
		
		float cost = consumes[0] * cannonData.GetData().reduceEnergy;
		cannonData.ChangeEnergy(-cost);
		this.PublicCD(true);
		
		PlayEffect(0);
	}
	
	public virtual void Double ()
	{
		useDouble=true;
		doubleTimer=0;
		shoot.StartDouble();
		
		float cost = consumes[1]	* cannonData.GetData().reduceEnergy;
		cannonData.ChangeEnergy(-cost);
		this.PublicCD(true);
		
		PlayEffect(1);
	}
	
	/// <summary>
	/// Only freezes monsters; the energy cost, cooldown and effect for this skill are applied by
	/// PlayTimeStopEffect.
	/// </summary>
	public virtual void TimeStop()
	{
		timeStop=true;
		timeStopTimer = 0;
		ptrMonsterManagerFather.TimeStop(true);
	}
	
	public virtual void Shield()
	{
		if (teachShield)
		{
			if (ptrTeach!=null)
			   ptrTeach.TapShieldButton();
			teachShield = false;
		}
		shield=true;
		shieldTimer = 0;
		cannonData.inShield=true;
		
		
		float cost = consumes[3] * cannonData.GetData().reduceEnergy;
		cannonData.ChangeEnergy(-cost);
		this.PublicCD(true);
		
		PlayEffect(3);
	}
	
	public virtual void AtomicBomb ()
	{
		atomic=true;
		atomicTimer = 0;
		
		float cost = consumes[4] * cannonData.GetData().reduceEnergy;
		cannonData.ChangeEnergy(-cost);
		this.PublicCD(true);
		
		PlayEffect(4);
	}
	
	public virtual void Update ()
	{
		if (injectEnergy)
		{
			injectEnergyTimer+=Time.deltaTime ;
			// Effect lengths are read each frame from fixed talent slots: 0 for injection, 3 for
			// double, 8 for time stop and 9 for shield.
			InjectionEnergy ie = (InjectionEnergy)talnetManager.talnet.talnetArray[0];
			if (injectEnergyTimer>ie.LastTime())
			{
				injectEnergy=false;
				shoot.originalSpeed=10;
				shoot.recoverySpeed=6;
				EndLastEffect(0);
			}
		}
		
		if (useDouble)
		{
			doubleTimer+=Time.deltaTime;
			Double db = (Double)talnetManager.talnet.talnetArray[3];
			if (doubleTimer>db.LastTime())
			{
				useDouble = false;
				shoot.EndDouble();
				EndLastEffect(1);
			}
		}
			
		
		if (timeStop)
		{
			timeStopTimer+=Time.deltaTime;
			TimeStop tS = (TimeStop)talnetManager.talnet.talnetArray[8];
			if (timeStopTimer>tS.LastTime())
			{
				timeStop = false;
				ptrMonsterManagerFather.TimeStop(false);
			}
		}
		
		if (shield)
		{
			this.shieldTimer+=Time.deltaTime;
			Shield sH = (Shield)talnetManager.talnet.talnetArray[9];
			if (shieldTimer>sH.LastTime())
			{
				cannonData.inShield = false;
				shield=false;
				EndLastEffect(3);
			}
		}
		
		if (atomic)
		{
			atomicTimer+=Time.deltaTime;
			// Once the delay passes, one bomb is spawned at a fixed world position with the
			// prefab's own rotation.
			if (atomicTimer> atomicTime)
			{
				Vector3 left = new Vector3(-24,66,43);
				Instantiate(bombPrefab, left, bombPrefab.rotation);
				atomic=false;
				EndLastEffect(4);
			}
		}
		
		if (bPublicCD)
		{
			this.publicCDTimer+=Time.deltaTime;
		for (int i=0; i<skills.Length; i++)
		{
			if (skills[i].gameObject.active==false) continue;
			
			// The mask value is elapsed time over publicCD; starting from 0.2 of 1.5 it shows
			// about 0.13, and it is cleared once the timer passes 1.5.
			this.masks[i].Value=this.publicCDTimer/this.publicCD;
			if (publicCDTimer>publicCD)
				 this.masks[i].Value=0;
		}
			// Ending the cooldown also calls UpdateEnergy, so buttons return to the state their
			// cost allows.
			if (publicCDTimer>publicCD)
				this.PublicCD(false);
		}
	}
	
	/// <summary>
	/// Turning on greys every unlocked button and restarts the timer at 0.2, leaving about 1.3
	/// seconds of wait; turning off recomputes buttons from the last energy given to UpdateEnergy.
	/// </summary>
	private void PublicCD(bool @bool)
	{
		bPublicCD = @bool;
		this.publicCDTimer = 0.2f;
		if (@bool==true)
		{
			for (int i=0; i<skills.Length; i++)
			{
				if (skills[i].gameObject.active==false) continue;
				skills[i].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			
		}
		else
		  UpdateEnergy(curEnergy);
			
	}
	
	private void PlayEffect(int index)
	{
		// A missing effect array, slot or AnimController makes playing or ending an effect do
		// nothing.
		if (effects==null) return;
		
		if (effects!=null && effects[index]!=null)
		{
			AnimController ptrAnim = (AnimController)effects[index].GetComponent(typeof(AnimController));
			
			if (ptrAnim!=null)
			   ptrAnim.Play();
		}
	}
	
	private void EndLastEffect(int index)
	{
		if (effects==null) return;
		if (effects[index]==null) return;
		AnimController ptrAnim = (AnimController)effects[index].GetComponent(typeof(AnimController));
			
		if (ptrAnim==null) return;
		ptrAnim.EndLastEffect();
	}
	
	
	
	/// <summary>
	/// Spends slot 2's cost and starts the shared cooldown.
	/// </summary>
	public virtual void PlayTimeStopEffect ()
	{
		PlayEffect(2);
		float cost = consumes[2]* cannonData.GetData().reduceEnergy;
		cannonData.ChangeEnergy(-cost);
		this.PublicCD(true);
	}
	
	public virtual void Main(){}
}
