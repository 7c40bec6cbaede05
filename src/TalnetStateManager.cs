/*
 * Drives the talent upgrade screen, which has twelve talent slots read from talnet.talnetArray by
 * fixed index, each with a toggle tile, level text, title and description. FreshTalnet walks the
 * slots in order, fills the titles, unlocks skills in skillsManager and calls ChangeState, which
 * decides from the current levels whether each slot's tier is open. A slot handler sets
 * curSelected, and ProcessInput moves the selection ring and sets up the Upgrade button.
 * UpGradeButton then gates Upgrade, which spends PlayerData talent points, pushes stat changes to
 * the cannon and refreshes everything.
 */
using UnityEngine;

public class TalnetStateManager : MonoBehaviour
{
	/// <summary>
	/// Index of the selected talent slot, 0 to 11. The value -1 means nothing is selected, which
	/// makes Upgrade refuse and CanUpgrade return false.
	/// </summary>
	private int curSelected = -1;
	private int lastSelected = -1;
	
	
	/// <summary>
	/// Rating prompt, shown by Show under the conditions checked there and closed by either Review
	/// answer.
	/// </summary>
	public GameObject requireReview;
	public SpriteText ptrPointLeft;
	
	public GameObject content;
	public GameObject button_NextLevel;
	public GameObject button_Menu;
	public GameObject button_Back;
	public UIButton button_Upgrade;
	public GameObject TapjoyButton;
	/// <summary>
	/// Holds the twelve talent objects; every method here casts each slot to its concrete type by
	/// fixed index.
	/// </summary>
	public TalnetData talnet;
	public SpriteText descriptionTitle;
	public SpriteText description;
	
	public SkillManager skillsManager;
	
	public SpriteText pointLeft;
	
	/// <summary>
	/// Selection ring placed over the chosen tile. UpGradeButton uses its active state to tell
	/// whether anything is selected. Its Value is reset to 0 on selection and set to 1 when an
	/// upgrade goes through.
	/// </summary>
	public UIProgressBar selectCircle;
	/// <summary>
	/// One tile per talent slot, using the same index as talnetArray; ChangeState sets StateNum 0
	/// for an open tier and 1 for a locked one.
	/// </summary>
	public UIStateToggleBtn[] talnetUI;
	public SpriteText[] talnetLevelTexts;
	/// <summary>
	/// Played by index: 0 on selection or when nothing is selected, 1 on an upgrade, 2 when an
	/// upgrade is refused.
	/// </summary>
	public AudioClip[] sounds;
	
	/// <summary>
	/// Per-slot title and description text, filled by FreshTalnet and ChangeState and read on
	/// selection; entries stay null until FreshTalnet has run.
	/// </summary>
	private string[] titles = new string[12];
	private string[] descriptions = new string[12];
	
	Cannon_Player ptrCannon;
	public virtual void Start()
	{
		// Looks up the player cannon in global slot 4 so upgrades can push new stat values to it;
		// a failed lookup only logs and leaves ptrCannon null.
		ptrCannon = (Cannon_Player)GobalGameObjects.GetAt( 4 ).GetComponent(typeof(Cannon_Player));
		if(ptrCannon == null)
			  print("ptrCannon is null");
	}
	/// <summary>
	/// Refreshes all tiles and the point display, and keeps Upgrade hidden until a slot is
	/// selected.
	/// </summary>
	public virtual void InitTalnet ()
	{
		FreshTalnet();
		FreshPoint();
		button_Upgrade.active = false;
	}
	/// <summary>
	/// Opens the screen. Flag 0 shows Next Level and Menu, flag 1 shows Back, and any other value
	/// shows neither.
	/// </summary>
	public virtual void Show(int flag)
	{
		content.SetActiveRecursively(true);
		if(flag == 0)
		{
			button_NextLevel.active = true;
			button_Menu.active = true;
		}
		else if(flag == 1)
			button_Back.active = true;
		
		TapjoyButton.active = true;
		// Clears the description panel, since no slot has been picked on opening.
		descriptionTitle.Text = string.Empty;
		description.Text = string.Empty;
		
		// Offers the rating prompt only at level 0, sublevel 5, and only until a Review answer
		// stores Rated = 1.
		if(PlayerData.Level == 0 && PlayerData.SubLevel == 5 && PlayerPrefs.GetInt("Rated") == 0)
			requireReview.SetActiveRecursively(true);
		
		print("Show");
		
		GameObject talnetBling = null;
		// Runs the BlingScript effect on the free-point object if one exists in the scene; if it
		// is absent, nothing happens.
		talnetBling = GameObject.Find("GetFreePoint");
		if(talnetBling != null)
		{
	      BlingScript blingObj = (BlingScript)talnetBling.GetComponent(typeof(BlingScript));
	      if(blingObj != null)
		      blingObj.BlingBling();
		}
	}
	/// <summary>
	/// Reverses Show with the same flag meaning. It also hides the selection ring, so UpGradeButton
	/// will not upgrade until a slot is picked again.
	/// </summary>
	public virtual void Hide(int flag)
	{
		const bool act = true;
		content.SetActiveRecursively(false);
		
		if( selectCircle.gameObject.active == act )
			selectCircle.gameObject.SetActiveRecursively(false);
		
		if(flag == 0)
		{
			button_NextLevel.active = false;
			button_Menu.active = false;
		}
		else if(flag == 1)
			button_Back.active = false;
		
		TapjoyButton.active = false;
	}
	
	/// <summary>
	/// Rebuilds every slot from talnetArray in index order. Skills 5 and 6 are unlocked on every
	/// call, and skills 0 to 4 unlock with their consume cost once the linked talent reaches level
	/// 1.
	/// </summary>
	void FreshTalnet ()
	{
		skillsManager.UnLock(5);
		skillsManager.UnLock(6);
		
		var injectionEnergy = talnet.talnetArray[0] as InjectionEnergy;
		titles[0] = injectionEnergy.title;
		ChangeState(injectionEnergy.Require(), injectionEnergy.level, injectionEnergy.levelMax, 0);
		// Skill links: InjectionEnergy feeds skill 0, Double skill 1, TimeStop skill 2, Shield
		// skill 3 and Atomic skill 4.
		if(injectionEnergy.level >= 1)
		{
			skillsManager.UnLock(0);
			skillsManager.SetConsume(0, injectionEnergy.consume);
		}
		
		var baseAttack = talnet.talnetArray[1] as BaseAttack;
		titles[1] = baseAttack.title;
		ChangeState(baseAttack.Require(), baseAttack.level, baseAttack.levelMax, 1);
		
		var maxHP = talnet.talnetArray[2] as MaxHP;
		titles[2] = maxHP.title;
		ChangeState(maxHP.Require(), maxHP.level, maxHP.levelMax, 2);
		
		var doubled = talnet.talnetArray[3] as Double;
		titles[3] = doubled.title;
		ChangeState(doubled.Require(), doubled.level, doubled.levelMax, 3);
		if(doubled.level >= 1)
		{
			skillsManager.UnLock(1);
			skillsManager.SetConsume(1, doubled.consume);
		}
		
		var criticalStrike = talnet.talnetArray[4] as CriticalStrike;
		titles[4] = criticalStrike.title;
		ChangeState(criticalStrike.Require(), criticalStrike.level, criticalStrike.levelMax, 4);
		
		var attackRange = talnet.talnetArray[5] as AttackRange;
		titles[5] = attackRange.title;
		ChangeState(attackRange.Require(), attackRange.level, attackRange.levelMax, 5);
		
		var maxEnergy = talnet.talnetArray[6] as MaxEnergy;
		titles[6] = maxEnergy.title;
		ChangeState(maxEnergy.Require(), maxEnergy.level, maxEnergy.levelMax, 6);
		
		var armor = talnet.talnetArray[7] as Armor;
		titles[7] = armor.title;
		ChangeState(armor.Require(), armor.level, armor.levelMax, 7);
		
		var timeStop = talnet.talnetArray[8] as TimeStop;
		titles[8] = timeStop.title;
		ChangeState(timeStop.Require(), timeStop.level, timeStop.levelMax, 8);
		if(timeStop.level >= 1)
		{
			skillsManager.UnLock(2);
			skillsManager.SetConsume(2, timeStop.consume);
		}
		
		var shield = talnet.talnetArray[9] as Shield;
		titles[9] = shield.title;
		ChangeState(shield.Require(), shield.level, shield.levelMax, 9);
		if(shield.level >= 1)
		{
			skillsManager.UnLock(3);
			skillsManager.SetConsume(3, shield.consume);
		}
		
		var reduceEngConsume = talnet.talnetArray[10] as ReduceEngConsume;
		titles[10] = reduceEngConsume.title;
		ChangeState(reduceEngConsume.Require(), reduceEngConsume.level, reduceEngConsume.levelMax, 10);
		
		var atomicBomb = talnet.talnetArray[11] as Atomic;
		titles[11] = atomicBomb.title;
		ChangeState(atomicBomb.Require(), atomicBomb.level, atomicBomb.levelMax, 11);
		if(atomicBomb.level >= 1)
		{
			skillsManager.UnLock(4);
			skillsManager.SetConsume(4, atomicBomb.consume);
		}
		
		
	}
	/// <summary>
	/// Shows PlayerData.Talnet_PointsLeft in both labels; if pointLeft is unassigned, ptrPointLeft
	/// is not updated either.
	/// </summary>
	public virtual void FreshPoint()
	{
		if(pointLeft == null)
			return;
		pointLeft.Text = "Points: " + PlayerData.Talnet_PointsLeft;
		ptrPointLeft.Text = string.Empty + PlayerData.Talnet_PointsLeft;
	}
	/// <summary>
	/// Re-reads the selected slot's texts after an upgrade so the panel shows the new level; it
	/// needs curSelected to be 0 or more.
	/// </summary>
	void FreshDescription()
	{
		descriptionTitle.Text = titles[curSelected];
		description.Text = descriptions[curSelected];
	}
	/// <summary>
	/// Sets one tile's toggle state and level text and rewrites the descriptions of its pair. The
	/// unlock test uses the levels stored in talnetArray, not the arguments. Tiers open in order: a
	/// tier opens when either talent of the tier before it reaches level 2, or, from the fourth
	/// tier on, when the summed levels of all earlier tiers reach a threshold.
	/// </summary>
	void ChangeState(int require, int level, int levelMax, int index)
	{
		// With no tiles wired, the method exits before touching descriptions, so they stay null.
		if(talnetUI.Length == 0)
			return;
		var injectionEnergy = talnet.talnetArray[0] as InjectionEnergy;
		var shield = talnet.talnetArray[9] as Shield;
		var baseAttack = talnet.talnetArray[1] as BaseAttack;
		var maxHP = talnet.talnetArray[2] as MaxHP;
		var attackRange = talnet.talnetArray[5] as AttackRange;
		var timeStop = talnet.talnetArray[8] as TimeStop;
		var doubled = talnet.talnetArray[3] as Double;
		var maxEnergy = talnet.talnetArray[6] as MaxEnergy;
		var criticalStrike = talnet.talnetArray[4] as CriticalStrike;
		var armor = talnet.talnetArray[7] as Armor;
		var reduceEngConsume = talnet.talnetArray[10] as ReduceEngConsume;
		var atomicBomb = talnet.talnetArray[11] as Atomic;
		
		// The first tier, InjectionEnergy and Shield, is always open.
		if(index == 0 || index == 9)
		{
			talnetUI[ index ].SetToggleState( 0 );
			// The level text is prefixed with Color.red when the talent is at its cap and with
			// Color.green otherwise.
			if(level == levelMax)
				talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
			else
				talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
			// Each call rewrites both descriptions of the pair, so a call for either index keeps
			// the pair in step.
			descriptions[0] = injectionEnergy.Description(true);
			descriptions[9] = shield.Description(true);
		}		
		else if(index == 1 || index == 2)
		{
			// The second tier, BaseAttack and MaxHP, opens once either first-tier talent reaches
			// level 2.
			if(injectionEnergy.level >= 2 || shield.level >= 2)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[1] = baseAttack.Description(true);
				descriptions[2] = maxHP.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				// A locked tile at level 0 shows no text; a locked tile with levels already bought
				// shows them under the fixed color tag.
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[1] = baseAttack.Description(false);
				descriptions[2] = maxHP.Description(false);
			}
		}
		else if(index == 5 || index == 8)
		{
			// The third tier, AttackRange and TimeStop, opens when either second-tier talent is at
			// level 2 or either first-tier talent is at its cap.
			if(baseAttack.level >= 2 || maxHP.level >= 2 || injectionEnergy.level == injectionEnergy.levelMax || shield.level == shield.levelMax)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[5] = attackRange.Description(true);
				descriptions[8] = timeStop.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[5] = attackRange.Description(false);
				descriptions[8] = timeStop.Description(false);
			}
		}
		else if(index == 3 || index == 6)
		{
			// The fourth tier opens when either third-tier talent is at level 2, or when the six
			// earlier talents sum to 12. For example, 4+4+1+1+1+1 opens it even with both
			// third-tier talents at 1.
			if(attackRange.level >= 2 || timeStop.level >= 2  || 
			   (attackRange.level + timeStop.level + baseAttack.level + maxHP.level + injectionEnergy.level + shield.level) >= 12)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[3] = doubled.Description(true);
				descriptions[6] = maxEnergy.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[3] = doubled.Description(false);
				descriptions[6] = maxEnergy.Description(false);				
			}
		}
		else if(index == 4 || index == 7)
		{
			// The fifth tier opens when either fourth-tier talent is at level 2, or when the eight
			// earlier talents sum to 18.
			if(doubled.level >= 2 || maxEnergy.level >= 2 || 
			   (doubled.level + maxEnergy.level + attackRange.level + timeStop.level + baseAttack.level + maxHP.level + injectionEnergy.level + shield.level) >= 18)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[4] = criticalStrike.Description(true);
				descriptions[7] = armor.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[4] = criticalStrike.Description(false);
				descriptions[7] = armor.Description(false);				
			}
		}
		else if(index == 10 || index == 11)
		{
			// The last tier opens when either fifth-tier talent is at level 2, or when all ten
			// earlier talents sum to 24.
			if(criticalStrike.level >= 2 || armor.level >= 2 	|| 
			   (doubled.level + maxEnergy.level + attackRange.level + timeStop.level + baseAttack.level + maxHP.level + injectionEnergy.level + shield.level + criticalStrike.level + armor.level) >= 24)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[10] = reduceEngConsume.Description(true);
				descriptions[11] = atomicBomb.Description(true);
				
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[10] = reduceEngConsume.Description(false);
				descriptions[11] = atomicBomb.Description(false);				
			}
		}
	}
	/// <summary>
	/// Spends points on the selected talent. It refuses with sounds[2] when no points are left or
	/// nothing is selected. Otherwise it fills the ring and plays sounds[1] before checking the
	/// level cap, so a talent at its cap still gets that feedback but returns without any refresh.
	/// </summary>
	void Upgrade()
	{
		if(PlayerData.Talnet_PointsLeft == 0 || curSelected == -1)
		{
			if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[2]);
		}
		else
		{	
			selectCircle.Value = 1;
			if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[1]);

			if(curSelected == 0)
			{
				//InjectionEnergy
				var injectionEnergy = talnet.talnetArray[0] as InjectionEnergy;
				if(injectionEnergy.level < injectionEnergy.levelMax)
				{
					// The level is raised first, so requires[level-1] is the cost of the level
					// just reached. Going from 2 to 3 charges requires[2], which moves from
					// PointsLeft to PointsUsed.
					injectionEnergy.level++;
					PlayerData.Talnet_PointsLeft -= injectionEnergy.requires[injectionEnergy.level-1];
					PlayerData.Talnet_PointsUsed += injectionEnergy.requires[injectionEnergy.level-1];
				}
				else
					return;
		    }
			else if(curSelected == 1)
			{
				//BaseAttack
				var baseAttack = talnet.talnetArray[1] as BaseAttack;
				if(baseAttack.level < baseAttack.levelMax)
				{
					baseAttack.level++;
					// Stat talents push their new Value() to the cannon at once. Slots 0, 3, 8, 9
					// and 11 only change level here and take effect through the skill unlock and
					// consume set in FreshTalnet.
					if(ptrCannon != null)
						ptrCannon.UpgradeAttack(baseAttack.Value());
					PlayerData.Talnet_PointsLeft -= baseAttack.requires[baseAttack.level-1];
					PlayerData.Talnet_PointsUsed += baseAttack.requires[baseAttack.level-1];
				}
				else
					return;
			}
			else if(curSelected == 2)
			{
				//MaxHP
				var maxHP = talnet.talnetArray[2] as MaxHP;
				if(maxHP.level < maxHP.levelMax)
				{
					maxHP.level++;
					ptrCannon.UpgradeHP(maxHP.Value());
					PlayerData.Talnet_PointsLeft -= maxHP.requires[maxHP.level-1];
					PlayerData.Talnet_PointsUsed += maxHP.requires[maxHP.level-1];
				}
				else
					return;
			}
			else if(curSelected == 3)
			{
				//Double
				var doubled  = talnet.talnetArray[3] as Double;
				if(doubled.level < doubled.levelMax)
				{
					doubled.level++;
					PlayerData.Talnet_PointsLeft -= doubled.requires[doubled.level-1];
					PlayerData.Talnet_PointsUsed += doubled.requires[doubled.level-1];
				}
				else
					return;
			}
			else if(curSelected == 4)
			{
				//CriticalStrike
				var criticalStrike = talnet.talnetArray[4] as CriticalStrike;
				if(criticalStrike.level < criticalStrike.levelMax)
				{
					criticalStrike.level++;
					ptrCannon.UpgradeCritical(criticalStrike.Value());
					PlayerData.Talnet_PointsLeft -= criticalStrike.requires[criticalStrike.level-1];
					PlayerData.Talnet_PointsUsed += criticalStrike.requires[criticalStrike.level-1];
				}
				else
					return;
			}
			else if(curSelected == 5)
			{
				//AttackRange
				var attackRange = talnet.talnetArray[5] as AttackRange;
			if(attackRange.level < attackRange.levelMax)
				{
					attackRange.level++;
					ptrCannon.UpgradeRange(attackRange.Value());
					PlayerData.Talnet_PointsLeft -= attackRange.requires[attackRange.level-1];
					PlayerData.Talnet_PointsUsed += attackRange.requires[attackRange.level-1];
				}
				else
					return;
			}
			else if(curSelected == 6)
			{
				//MaxEnergy
				var maxEnergy = talnet.talnetArray[6] as MaxEnergy;
				if(maxEnergy.level < maxEnergy.levelMax)
				{
					maxEnergy.level++;
					ptrCannon.UpgradeMP(maxEnergy.Value());
					PlayerData.Talnet_PointsLeft -= maxEnergy.requires[maxEnergy.level-1];
					PlayerData.Talnet_PointsUsed += maxEnergy.requires[maxEnergy.level-1];
				}
				else
					return;
			}
			else if(curSelected == 7)
			{
				//Armor
				var armor = talnet.talnetArray[7] as Armor;
				if(armor.level < armor.levelMax)
				{
					armor.level++;
					ptrCannon.UpgradeArmor(armor.Value());
					PlayerData.Talnet_PointsLeft -= armor.requires[armor.level-1];
					PlayerData.Talnet_PointsUsed += armor.requires[armor.level-1];
				}
				else
					return;
			}
			else if(curSelected == 8)
			{
				//TimeStop
				var timeStop = talnet.talnetArray[8] as TimeStop;
				if(timeStop.level < timeStop.levelMax)
				{
					timeStop.level++;
					PlayerData.Talnet_PointsLeft -= timeStop.requires[timeStop.level-1];
					PlayerData.Talnet_PointsUsed += timeStop.requires[timeStop.level-1];
				}
				else
					return;
			}
			else if(curSelected == 9)
			{
				//Shield
				var shield = talnet.talnetArray[9] as Shield;
				if(shield.level < shield.levelMax)
				{
					shield.level++;
					PlayerData.Talnet_PointsLeft -= shield.requires[shield.level-1];
					PlayerData.Talnet_PointsUsed += shield.requires[shield.level-1];
				}
				else
					return;
			}
			else if(curSelected == 10)
			{
				//ReduceEngConsume
				var reduceEngConsume = talnet.talnetArray[10] as ReduceEngConsume;
				if(reduceEngConsume.level < reduceEngConsume.levelMax)
				{
					reduceEngConsume.level++;
					ptrCannon.UpgradeReduceEnergy(reduceEngConsume.Value());
					PlayerData.Talnet_PointsLeft -= reduceEngConsume.requires[reduceEngConsume.level-1];
					PlayerData.Talnet_PointsUsed += reduceEngConsume.requires[reduceEngConsume.level-1];
				}
				else
					return;
			}
			else if(curSelected == 11)
			{
				//Atomic
				var atomicBomb = talnet.talnetArray[11] as Atomic;
				if(atomicBomb.level < atomicBomb.levelMax)
				{
					atomicBomb.level++;
					PlayerData.Talnet_PointsLeft -= atomicBomb.requires[atomicBomb.level-1];
					PlayerData.Talnet_PointsUsed += atomicBomb.requires[atomicBomb.level-1];
				}
				else
					return;
			}
			
		// Order matters here: FreshTalnet recomputes tiles and descriptions from the new levels
		// before FreshDescription copies them into the panel.
		FreshTalnet();
		FreshPoint();
		
		FreshDescription();
		// This only disables Upgrade; the button is set again on the next selection through
		// ProcessInput.
		if(!CanUpgrade(curSelected))
			button_Upgrade.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	/// <summary>
	/// Decides for curSelected. It returns true only when the talent is below its cap, its tile is
	/// open and PointsLeft covers Require(). A value of -1, or any value outside 0 to 11, gives
	/// false.
	/// </summary>
	bool CanUpgrade(int index)
	{
		const bool act = true;
		
		if(curSelected == 0)
		{
			var injectionEnergy = talnet.talnetArray[0] as InjectionEnergy;
			// Slot 0 tests the tile object's active flag rather than StateNum; ChangeState always
			// puts that tile in state 0.
			return	( injectionEnergy.level < injectionEnergy.levelMax && talnetUI[0].gameObject.active == act 
			 		  && PlayerData.Talnet_PointsLeft >= injectionEnergy.Require() );
		}
		else if(curSelected == 1)
		{
			var baseAttack = talnet.talnetArray[1] as BaseAttack;
			return	( baseAttack.level < baseAttack.levelMax && talnetUI[1].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= baseAttack.Require() );
		}
		else if(curSelected == 2)
		{
			var maxHP = talnet.talnetArray[2] as MaxHP;
			return	( maxHP.level < maxHP.levelMax && talnetUI[2].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= maxHP.Require() );
		}
		else if(curSelected == 3)
		{
			var doubled = talnet.talnetArray[3] as Double;
			return	( doubled.level < doubled.levelMax && talnetUI[3].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= doubled.Require() );
		}
		else if(curSelected == 4)
		{
			var criticalStrike = talnet.talnetArray[4] as CriticalStrike;
			return	( criticalStrike.level < criticalStrike.levelMax && talnetUI[4].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= criticalStrike.Require() );
		}
		else if(curSelected == 5)
		{
			var attackRange = talnet.talnetArray[5] as AttackRange;
			return	( attackRange.level < attackRange.levelMax && talnetUI[5].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= attackRange.Require() );
		}
		else if(curSelected == 6)
		{
			var maxEnergy = talnet.talnetArray[6] as MaxEnergy;
			return	( maxEnergy.level < maxEnergy.levelMax && talnetUI[6].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= maxEnergy.Require() );
		}
		else if(curSelected == 7)
		{
			var armor = talnet.talnetArray[7] as Armor;
			return	( armor.level < armor.levelMax && talnetUI[7].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= armor.Require() );
		}
		else if(curSelected == 8)
		{
			var timeStop = talnet.talnetArray[8] as TimeStop;
			return	( timeStop.level < timeStop.levelMax && talnetUI[8].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= timeStop.Require() );
		}
		else if(curSelected == 9)
		{
			var shield = talnet.talnetArray[9] as Shield;
			return	( shield.level < shield.levelMax && talnetUI[9].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= shield.Require() );
		}
		else if(curSelected == 10)
		{
			var reduceEngConsume = talnet.talnetArray[10] as ReduceEngConsume;
			return	( reduceEngConsume.level < reduceEngConsume.levelMax && talnetUI[10].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= reduceEngConsume.Require() );
		}
		else if(curSelected == 11)
		{
			var atomicBomb = talnet.talnetArray[11] as Atomic;
			return	( atomicBomb.level < atomicBomb.levelMax && talnetUI[11].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= atomicBomb.Require() );
		}
		return false;
	}
	/// <summary>
	/// Each slot handler from here to AtomicBomb sets curSelected to its talnetArray index and runs
	/// the shared selection logic.
	/// </summary>
	public virtual void InjectionEnergy()
	{		
		curSelected = 0;
		ProcessInput();
	}
	public virtual void BaseAttack()
	{		
		curSelected = 1;
		ProcessInput();
	}
	public virtual void MaxHP()
	{		
		curSelected = 2;
		ProcessInput();
	}
	public virtual void Double()
	{		
		curSelected = 3;
		ProcessInput();
	}
	public virtual void CriticalStrike()
	{		
		curSelected = 4;
		ProcessInput();
	}
	public virtual void AttackRange()
	{		
		curSelected = 5;
		ProcessInput();
	}
	public virtual void MaxEnergy()
	{		
		curSelected = 6;
		ProcessInput();
	}
	public virtual void Armor()
	{		
		curSelected = 7;
		ProcessInput();
	}
	public virtual void TimeStop()
	{		
		curSelected = 8;
		ProcessInput();
	}
	public virtual void Shield()
	{		
		curSelected = 9;
		ProcessInput();
	}
	public virtual void ReduceEngConsume()
	{		
		curSelected = 10;
		ProcessInput();
	}
	public virtual void AtomicBomb()
	{		
		curSelected = 11;
		ProcessInput();
	}
	/// <summary>
	/// Shows the selected slot's texts, moves the ring onto its tile and resets the ring's fill,
	/// then sets the Upgrade button's state.
	/// </summary>
	void ProcessInput()
	{
		descriptionTitle.Text = titles[curSelected];
		description.Text = descriptions[curSelected];
		 
		if(!selectCircle.gameObject.active)
			selectCircle.gameObject.SetActiveRecursively(true);
		
		selectCircle.Value = 0;
		// Copies only x and then y from the tile, so the ring keeps its own z.
		var vec = selectCircle.transform.position;
		vec.x = talnetUI[curSelected].transform.position.x;
		selectCircle.transform.position = vec;
		
		
		vec = selectCircle.transform.position;
		vec.y = talnetUI[curSelected].transform.position.y;
		selectCircle.transform.position = vec;
		
		if(PlayerData.Audio == 1)
			audio.PlayOneShot(sounds[0]);
		
		lastSelected = curSelected;
		// On an open tile, Upgrade is shown and enabled only if CanUpgrade passes; on a locked
		// tile, Upgrade is hidden.
		if(talnetUI[curSelected].StateNum == 0)
		{
			button_Upgrade.active = true;
			if(CanUpgrade(curSelected))
				button_Upgrade.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			else
				button_Upgrade.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		if(talnetUI[curSelected].StateNum == 1)
			button_Upgrade.active = false;
	}
	/// <summary>
	/// Runs Upgrade only when the ring is active and CanUpgrade passes. Otherwise, with audio on,
	/// it plays sounds[2] for a refused selection or sounds[0] when no ring is shown.
	/// </summary>
	public virtual void UpGradeButton()
	{
		const bool act = true;
		if( selectCircle.gameObject.active == act )
		{
			if(CanUpgrade(curSelected))
				Upgrade();
			else if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[2]);
		}
		else if(PlayerData.Audio == 1)
			audio.PlayOneShot(sounds[0]);
	}
	/// <summary>
	/// Opens the store page and stores Rated = 1, so Show does not offer the prompt again.
	/// </summary>
	public virtual void Review_Yes()
	{
		Application.OpenURL("market://details?id=com.example.cannonlegend");
		PlayerPrefs.SetInt("Rated", 1);
		requireReview.SetActiveRecursively(false);
	}
	/// <summary>
	/// Declining also stores Rated = 1, so the prompt stays closed either way.
	/// </summary>
	public virtual void Review_No()
	{
		PlayerPrefs.SetInt("Rated", 1);
		requireReview.SetActiveRecursively(false);
	}
}
